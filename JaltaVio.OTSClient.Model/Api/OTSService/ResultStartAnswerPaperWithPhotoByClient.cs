/*
 * Request and response for starting a sheet with a client photo; the response extends
 * ResultStartAnswerPaper with the face-check flags for the start, the course and the end of the
 * test.
 */
namespace JaltaVio.OTSClient.Model.Api.OTSService
{
    public class ParamsStartAnswerPaperWithPhotoByClient
    {
        public string arrangementId { get; set; }
        public string resourcePackageId { get; set; }
        public string userCheckCode { get; set; }
        /// <summary>
        /// 照片URL
        /// </summary>
        public string photourl { get; set; }
        /// <summary>
        /// 考生头像照片（base64的格式）
        /// </summary>
        public string stphoto { get; set; }
        /// <summary>
        /// A string, not a bool, so any flag value is compared as text.
        /// </summary>
        public string needPhoto { get; set; }
    }
    /// <summary>
    /// Inherits every ResultStartAnswerPaper member, so it can be passed wherever the base type is
    /// expected.
    /// </summary>
    public class ResultStartAnswerPaperWithPhotoByClient : ResultStartAnswerPaper
    {
        /// <summary>
        /// 结束考试时是否需要人脸识别
        /// </summary>
        public bool photoEndTest { get; set; }
        public int autoPhotoTimes { get; set; }
        /// <summary>
        /// 开始考试时是否需要人脸识别
        /// </summary>
        public bool photoBeginTest { get; set; }
        public bool photoBeginAboveThreeTimes { get; set; }
        /// <summary>
        /// 考试过程中是否需要人脸识别
        /// </summary>
        public int photoInPocessTest { get; set; }
    }

}
