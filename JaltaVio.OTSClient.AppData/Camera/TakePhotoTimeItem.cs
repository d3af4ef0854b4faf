using System;

namespace JaltaVio.OTSClient.AppData
{
    /// <summary>
    /// One entry in the photo history list.
    /// </summary>
    public class TakePhotoTimeItem
    {
        /// <summary>
        /// 时间
        /// </summary>
        public DateTime takePhotoTime { get; set; }
        /// <summary>
        /// 累加的毫秒数
        /// </summary>
        public long takePhotoMilliseconds { get; set; }
        /// <summary>
        /// 拍照状态
        /// </summary>
        public enumTakeState takeState { get; set; }
        /// <summary>
        /// 人像上传Id
        /// </summary>
        public Guid clientPhotoId { get; set; } = Guid.Empty;
    }
}
