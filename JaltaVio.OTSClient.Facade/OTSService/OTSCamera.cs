/*
 * Gives two static calls that ask the OTS server, through the inherited PostOTSApiResultData, for
 * download links of face photos. One returns the link for collected face images and the other for
 * face comparison images, and both send null parameters.
 */
using static JaltaVio.OTSClient.AppData.ApiMap;
using JaltaVio.OTSClient.Model.Api.OTSService.BaseModel;
using JaltaVio.OTSClient.Utils.Json;
using JaltaVio.OTSClient.AppData;
using JaltaVio.OTSClient.Utils.GlobalLog;
using JaltaVio.OTSClient.Utils;

namespace JaltaVio.OTSClient.Facade.OTSService
{
    public class OTSCamera : OTSFacadeBase
    {
        /// <summary>
        /// 获取人脸采集照片下载链接
        /// </summary>
        /// <returns></returns>
        public static string GetFaceCorpuscleFile()
        {
            return PostOTSApiResultData<string>("GetFaceCorpuscleFileByClient", null, "");
        } 
        /// <summary>
        /// 获取人脸认证照片下载链接
        /// </summary>
        /// <returns></returns>
        public static string GetFaceCompareFileByClient()
        {
            return PostOTSApiResultData<string>("GetFaceCompareFileByClient", null, "");
        }
    }
}
