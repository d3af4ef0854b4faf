using System;

namespace JaltaVio.OTSClient.Assist.Model.FDModel
{
    /// <summary>
    /// The three assessment levels are strings and null until set; faceCount defaults to 0.
    /// </summary>
    [Serializable]
    public class FaceExtractBackModel
    {
        /// <summary>
        /// 是否基础人脸
        /// </summary>
        public bool isSelf { get; set; }
        /// <summary>
        /// 姿态评估等级
        /// </summary>
        public string poseResultLevel { get; set; }
        /// <summary>
        /// 亮度评估等级
        /// </summary>
        public string brightResultLevel { get; set; }
        /// <summary>
        /// 完整度评估等级
        /// </summary>
        public string integrityResultLevel { get; set; }
        /// <summary>
        /// 检测人脸个数
        /// </summary>
        public int faceCount { get; set; }

        /// <summary>
        /// 是否对比成功
        /// </summary>
        public bool isSuccessfulExt { get; set; }

        /// <summary>
        /// 是否识别成功
        /// </summary>
        public bool isSuccessful { get; set; }
    }
}
