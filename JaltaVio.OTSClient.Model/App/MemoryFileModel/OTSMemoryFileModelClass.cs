using JaltaVio.OTSClient.Model.App.AppModel.CameraPlayer;
using System;
using System.Collections.Generic;

namespace JaltaVio.OTSClient.Model.App.MemoryFileModel
{
    /// <summary>
    /// 基础数据模型
    /// </summary>
    public class OTS_BasePhotoModel
    {
        /// <summary>
        /// 状态
        /// </summary>
        public int state { get; set; }

        /// <summary>
        /// 启动状态
        /// </summary>
        public bool isStart { get; set; } = false;

        /// <summary>
        /// 当前帧信息ID
        /// </summary>
        public Guid frameId { get; set; } = Guid.Empty;
    }

    /// <summary>
    /// 特征提取配置模型
    /// </summary>
    public class OTS_FaceExtractConfigModel
    {
        /// <summary>
        /// 是否启用特征提取
        /// </summary>
        public bool isUse { get; set; }

        /// <summary>
        /// 检查间隔
        /// </summary>
        public int detectInterval { get; set; }
    }

    /// <summary>
    /// 摄像头帧
    /// </summary>
    [Serializable]
    public class OTS_CameraFrameModel
    {
        /// <summary>
        /// 帧ID
        /// </summary>
        public Guid frameId { get; set; } = Guid.Empty;

        /// <summary>
        /// 是否已生成人脸
        /// </summary>
        public bool isDetect { get; set; }

        /// <summary>
        /// 缩放倍数（宽度）
        /// </summary>
        public double scaleW { get; set; } = 1;

        /// <summary>
        /// 缩放倍数（高度）
        /// </summary>
        public double scaleH { get; set; } = 1;
    }

    /// <summary>
    /// 人脸检查配置模型
    /// </summary>
    [Serializable]
    public class OTS_FaceDetectConfigModel
    {
        /// <summary>
        /// 主进程ID
        /// </summary>
        public int masterPId { get; set; }

        /// <summary>
        /// 主进度名
        /// </summary>
        public int masterName { get; set; }

        /// <summary>
        /// 检查间隔
        /// </summary>
        public int detectInterval { get; set; } = 1000;

        /// <summary>
        /// 自杀信息
        /// </summary>
        public bool suicide { get; set; }

        /// <summary>
        /// 暂停服务
        /// </summary>
        public bool pause { get; set; }

    }

    /// <summary>
    /// 检查数据模型
    /// </summary>
    [Serializable]
    public class OTS_FaceDetectDataModel
    {
        /// <summary>
        /// 信息帧（序列化时仅传递信息，不传输视频资料）
        /// </summary>
        public List<DetectFaceBackModel> detectData { get; set; }

        /// <summary>
        /// 检测状态
        /// </summary>
        public bool detectState { get; set; }

        /// <summary>
        /// 当前帧信息ID
        /// </summary>
        public Guid frameId { get; set; } = Guid.Empty;

        /// <summary>
        /// 缩放倍数（宽度）
        /// </summary>
        public double scaleW { get; set; } = 1;

        /// <summary>
        /// 缩放倍数（高度）
        /// </summary>
        public double scaleH { get; set; } = 1;
    }

    /// <summary>
    /// 人脸特征数据模型
    /// </summary>
    public class OTS_FaceExtractDataModel
    {
        /// <summary>
        /// 提取数据
        /// </summary>
        public FaceExtractBackModel extractData { get; set; }

        /// <summary>
        /// 提取状态
        /// </summary>
        public bool extractState { get; set; }
    }
}
