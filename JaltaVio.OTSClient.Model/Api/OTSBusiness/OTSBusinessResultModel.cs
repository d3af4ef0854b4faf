/*
 * Holds a file upload reply: a status code, error text, and the uploaded file's path nested in the
 * Data object.
 */
namespace JaltaVio.OTSClient.Model.Api.OTSBusiness
{
    public class UploadFileReturnModel
    {
        public Data data { set; get; }
        /// <summary>
        /// 服务返回描述
        /// </summary>
        public string error { set; get; }
        /// <summary>
        /// 服务返回状态码
        /// </summary>
        public int status { set; get; }
    }

    public class Data
    {            
        public string filePathUploaded { set; get; }
    }
}
