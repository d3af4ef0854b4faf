/*
 * Makes two face-check calls that serialize their input to JSON, pass it through
 * FacadeSecurity.C2Manage and post the resulting string to a FaceCheck route. Each returns the
 * server's ManageResultData of CheckKeyData, or a freshly constructed, unfilled result if an
 * exception is thrown.
 */
using JaltaVio.OTSClient.Model.Api.ManageService.BaseModel;
using JaltaVio.OTSClient.Model.App.AppModel;
using Newtonsoft.Json;

namespace JaltaVio.OTSClient.Facade.OTSClientManageService
{
    /// <summary>
    /// FaceCheck(人脸考勤)接口
    /// </summary>
    public class FaceCheck : ManageServiceFaceBase
    {
        /// <summary>
        /// 生成签到二维码
        /// </summary>
        /// <returns></returns>
        public static ManageResultData<CheckKeyData> CreateCheckData(FaceCheckUserData userData)
        {
            ManageResultData<CheckKeyData> ret = new ManageResultData<CheckKeyData>();
            try
            {
                //获取考勤GUID
                ManageRequestData<string> request = new ManageRequestData<string>();
                // The whole userData object is serialized, so every one of its public properties
                // goes into the request.
                request.ParamData = FacadeSecurity.C2Manage(JsonConvert.SerializeObject(userData));
                ret = GetApiResultData<CheckKeyData, string>(request, "/FaceCheck/CreateCheckData", false);
                return ret;
            }
            catch (System.Exception ex)
            {
                return ret;
            }
        }
        
        /// <summary>
        /// 获取签到二维码数据
        /// </summary>
        /// <returns></returns>
        public static ManageResultData<CheckKeyData> GetCheckData(string checkKey)
        {
            ManageResultData<CheckKeyData> ret = new ManageResultData<CheckKeyData>();
            try
            {
                //获取考勤GUID
                ManageRequestData<string> request = new ManageRequestData<string>();
                // JsonConvert turns a plain string into a quoted JSON string, so a checkKey of abc
                // is passed on as "abc" with the quotes included.
                request.ParamData = FacadeSecurity.C2Manage(JsonConvert.SerializeObject(checkKey));
                ret = GetApiResultData<CheckKeyData, string>(request, "/FaceCheck/GetCheckData", false);
                return ret;
            }
            catch (System.Exception ex)
            {
                return ret;
            }
        }
    }
}
