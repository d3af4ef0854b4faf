/*
 * Upload data shapes: one class describes a stored file by path, name and suffix; the other sends
 * an upload id, body and extension name.
 */
namespace JaltaVio.OTSClient.Model.Api.OTSBusiness
{
    public class UploadFileDataModel
    {
        public string filePathUploaded { set; get; }
        public string fileName { set; get; }
        public string fileSuffix { set; get; }
    }

    public class UploadFileToOTSParamModel
    {
        public string uploadId { set; get; }
        public string Body { set; get; }
        public string extName { set; get; }
    }
}
