using System;
using System.Collections.Generic;
using System.Drawing;

namespace JaltaVio.OTSClient.Model.App.AppModel.CameraPlayer
{
    /// <summary>
    /// 特征提取示数模型类
    /// </summary>
    public class FaceExtractBackModel
    {
        /// <summary>
        /// 是否有考生
        /// </summary>
        public bool isSelf { get; set; }
        /// <summary>
        /// 非正脸
        /// </summary>
        public string poseResultLevel { get; set; }
        /// <summary>
        /// 曝光
        /// </summary>
        public string brightResultLevel { get; set; }
        /// <summary>
        /// 模糊
        /// </summary>
        public string integrityResultLevel { get; set; }
        /// <summary>
        /// 人脸总数
        /// </summary>
        public int faceCount { get; set; }
        /// <summary>
        /// 人脸是否可提取特征
        /// </summary>
        public bool isSuccessfulExt { get; set; }
        /// <summary>
        /// 服务器识别
        /// </summary>
        public bool isSuccessful { get; set; }
    }

    /// <summary>
    /// 人脸提交事件参数
    /// </summary>
    public class FaceData : EventArgs
    {
        /// <summary>
        /// 人脸图像
        /// </summary>
        public Bitmap FaceImage { get; set; } = new Bitmap(1, 1);

        /// <summary>
        /// 是否是本人（1：是本人 2：非本人）
        /// </summary>
        public int isSelf { get; set; } = -1;

        /// <summary>
        /// 非本人数量
        /// </summary>
        public int notMySelfCount { get; set; }

        /// <summary>
        /// 人脸区域坐标
        /// </summary>
        public List<Rectangle> FaceList { get; set; } = new List<Rectangle>();

        /// <summary>
        /// 人脸检测数
        /// </summary>
        public int FaceCount { get; set; }

        /// <summary>
        /// 姿态指引
        /// </summary>
        public string poseRemind { get; set; }
    }

    /// <summary>
    /// 检测模型
    /// </summary>
    [Serializable]
    public class DetectFaceBackModel
    {
        /// <summary>
        /// These are plain fields, not properties. Rectangle is a struct, so assigning rect copies
        /// it, and changing the copy leaves this one as it was.
        /// </summary>
        public int confindence;
        public Rectangle rect;
    }

    /// <summary>
    /// 摄像头说明
    /// </summary>
    public class VideoInfo
    {
        /// <summary>
        /// IsSelected is an int, not a bool, and defaults to 0. No values for it are defined here.
        /// </summary>
        public int Key { get; set; }
        public string Value { get; set; }
        public int IsSelected { get; set; }
    }
}
