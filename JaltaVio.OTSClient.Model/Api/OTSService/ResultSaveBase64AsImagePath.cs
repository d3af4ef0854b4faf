/*
 * Upload request with two strings, subjectId and fileNameBase64, both defaulting to empty, and a
 * holder for the uploaded file's path.
 */
namespace JaltaVio.OTSClient.Model.Api.OTSService
{
    public class UploadFile
    {
        public string subjectId { get; set; } = "";
        public string fileNameBase64 { get; set; } = "";
    }
    public class filePathUpload
    {
        /// <summary>
        /// 图片地址
        /// </summary>
        public string filePathUploaded { get; set; }
    }
}
