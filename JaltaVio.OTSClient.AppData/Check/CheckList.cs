using JaltaVio.OTSClient.Model.App.AppModel;
using System.Collections.Generic;
using System.Windows.Forms;

namespace JaltaVio.OTSClient.AppData
{
    /// <summary>
    /// Results of the exam-machine checks, shared process-wide. Every list starts empty rather than
    /// null.
    /// </summary>
    public static class CheckList
    {
        /// <summary>
        /// USB摄像头数量
        /// </summary>
        public static int UsbCameraCount { get; set; } = 0;
        /// <summary>
        /// 网络搜索状态
        /// </summary>
        public static int NetState { get; set; } = 0;
        /// <summary>
        /// 考试是否使用摄像头
        /// </summary>
        public static bool IsCameraExam { get; set; } = false;
        /// <summary>
        /// 屏幕列表
        /// </summary>
        public static List<Screen> ScreenList { get; set; } = new List<Screen>();
        /// <summary>
        /// 摄像头列表
        /// </summary>
        public static List<string> CameraList { get; set; } = new List<string>();
        /// <summary>
        /// 最终上传考试机检测项目集合
        /// </summary>
        public static List<CheckComputerEntity> checkItems { get; set; } = new List<CheckComputerEntity>();
        /// <summary>
        /// 异常进程列表
        /// </summary>
        public static List<ProcessItem> killProcessList { get; set; } = new List<ProcessItem>();
        /// <summary>
        /// Starts empty.
        /// </summary>
        public static List<VOSItem> VOSList { get; set; } = new List<VOSItem>();
        /// <summary>
        /// 系统信息
        /// </summary>
        public static List<string> osInfoList { get; set; } = new List<string>();
        /// <summary>
        /// 需要上传的摄像头
        /// </summary>
        public static List<string> uploadCameraInfoList { get; set; } = new List<string>();
        /// <summary>
        /// 考试机显示配置
        /// </summary>
        public static List<DisplayInfoModel> displayInfos { get; set; } = new List<DisplayInfoModel>();
        /// <summary>
        /// 考试机硬件配置集合
        /// </summary>
        public static ComputerConfig computerConfig { get; set; } = new ComputerConfig();
        /// <summary>
        /// vos摄像头列表
        /// </summary>
        public static List<VOSCamera> vosCameraList { get; set; } = new List<VOSCamera>();
        /// <summary>
        /// 当前预览摄像头
        /// </summary>
        public static string PlayVideoCameraName { get; set; } = "";
        /// <summary>
        /// 第一次摄像头
        /// </summary>
        public static string firstPalyVideoName { get; set; } = "";
        /// <summary>
        /// 虚拟摄像头插件
        /// </summary>
        public static List<ProcessItem> virtualCameraList { get; set; } = new List<ProcessItem>();
        /// <summary>
        /// 虚拟收音设备
        /// </summary>
        public static List<VOSCamera> vosSoundCardList { get; set; } = new List<VOSCamera>();
        /// <summary>
        /// 虚拟屏幕录制
        /// </summary>
        public static List<VOSCamera> vosScreenList { get; set; } = new List<VOSCamera>();
        /// <summary>
        /// 是否清除剪贴版内容
        /// </summary>
        public static bool IsClearClipboard { get; set; } = true;
    }
}
