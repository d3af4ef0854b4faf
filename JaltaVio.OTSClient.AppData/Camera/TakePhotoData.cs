using System.Collections.Generic;
using System.Drawing;

namespace JaltaVio.OTSClient.AppData
{
    /// <summary>
    /// Photo state for the current exam, held statically. Values persist between exams until
    /// reassigned.
    /// </summary>
    public static class TakePhotoData
    {
        /// <summary>
        /// 是否拍照
        /// </summary>
        public static bool isTakePhoto { get; set; } = false;
        /// <summary>
        /// 考试编码Id
        /// </summary>
        public static string arrangementId { get; set; }
        /// <summary>
        /// 学生考试成绩Id
        /// </summary>
        public static string studentTestActivityScoreId { get; set; }
        /// <summary>
        /// 答题卡记录Id
        /// </summary>
        public static string answerPaperRecordId { get; set; }
        /// <summary>
        /// 拍照毫秒数列表
        /// </summary>
        public static List<int> takePhotoMilliseconds { get; set; } = new List<int>();
        /// <summary>
        /// 人脸图片地址
        /// </summary>
        public static string userFaceImageUrl { get; set; }
        
        /// <summary>
        /// 当前考试答题卡Id
        /// </summary>
        public static string answerPaperId { get; set; }
        /// <summary>
        /// 考生拍照历史时间列表
        /// </summary>
        public static List<TakePhotoTimeItem> takePhotoTime { get; set; } = new List<TakePhotoTimeItem>();
        /// <summary>
        /// 当前拍照毫秒数
        /// </summary>
        public static long nowTakePhotoMilliseconds { get; set; } = 0l;
        /// <summary>
        /// 当前拍的照片
        /// </summary>
        public static Bitmap nowTakePhoto { get; set; }
    }
}
