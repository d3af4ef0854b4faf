using System.Collections.Generic;
using System.Drawing;

namespace JaltaVio.OTSClient.AppData
{
    /// <summary>
    /// Camera state shared process-wide. nowSelectCamera and AllCamera start null, so check them
    /// before use.
    /// </summary>
    public class CameraPlayer
    {
        /// <summary>
        /// 当前考试选择的摄像头
        /// </summary>
        public static string nowSelectCamera { get; set; }
        /// <summary>
        /// 本机系统所有摄像头
        /// </summary>
        public static List<string> AllCamera { get; set; }
        /// <summary>
        /// 摄像头大小
        /// </summary>
        public static Size cameraSize { get; set; } = new Size(320, 240);
        /// <summary>
        /// 预览视频大小
        /// </summary>
        public static Size videoSize { get; set; } = new Size(180, 240);
        /// <summary>
        /// 是否拍照
        /// </summary>
        public static bool isTakePhoto { get; set; }
        /// <summary>
        /// 拍照大小
        /// </summary>
        public static Size takePhotoSize { get; set; } = new Size(320, 240);
    }
}
