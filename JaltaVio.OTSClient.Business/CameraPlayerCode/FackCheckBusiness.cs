/*
 * Wraps the manage service's face-check calls so callers get an OTSResultData<string>. Each method
 * first fills in a failure result with status -1 and a message, and overwrites it only when the
 * service answers, passing the payload on as JSON text. CreateCheckDataQR calls no service and
 * builds a scan-callback address from configuration.
 */
using JaltaVio.OTSClient.AppData;
using JaltaVio.OTSClient.Business.CameraPlayerCode;
using JaltaVio.OTSClient.Model.Api.ManageService.BaseModel;
using JaltaVio.OTSClient.Model.Api.OTSService.BaseModel;
using JaltaVio.OTSClient.Model.App.AppModel;
using JaltaVio.OTSClient.Utils.Json;
using System;
using JaltaVio.OTSClient.Facade;
using JaltaVio.OTSClient.Utils;
using JaltaVio.OTSClient.Utils.Extend;

namespace JaltaVio.OTSClient.Business.CameraPlayerCode
{
    public class FackCheckBusiness
    {
        /// <summary>
        /// 获取人脸验证的状态
        /// </summary>
        /// <param name="checkKey"></param>
        /// <returns></returns>
        public static OTSResultData<string> GetCheckData(string checkKey)
        {
            // Default failure result, kept if the service returns null.
            OTSResultData<string> ReData = new OTSResultData<string>();
            ReData.error = "获取状态失败";
            ReData.status = -1;
            ManageResultData<CheckKeyData> ReState = Facade.OTSClientManageService.FaceCheck.GetCheckData(checkKey);
            if (ReState != null)
            {
                // Status, message and payload are copied as received, so a non-null reply that
                // failed on the server keeps its own state.
                ReData.data = ReState.ReData.ToJson();
                ReData.error = ReState.ReMsg;
                ReData.status = ReState.State;
            }
            return ReData;
        }
        /// <summary>
        /// 生成验证的key
        /// </summary>
        /// <returns></returns>
        public static OTSResultData<string> CreateCheckData(FaceCheckUserData userdata)
        {
            OTSResultData<string> ReData = new OTSResultData<string>();
            ReData.error = "生成数据失败,请重试";
            ReData.status = -1;
            //获取key 之前先更新host and schoolCode
            userdata.otsHost = AppData.ApiMap.OTSApi.ApiHost;
            userdata.schoolCode = AppConfigData.schoolCode.ToLower();
            ManageResultData<CheckKeyData> ReState = Facade.OTSClientManageService.FaceCheck.CreateCheckData(userdata);
            if (ReState != null)
            {
                ReData.data = ReState.ReData.ToJson();
                ReData.error = ReState.ReMsg;
                ReData.status = ReState.State;
            }
            return ReData;
        }

        /// <summary>
        /// 生成验证的二维码路径
        /// </summary>
        /// <returns></returns>
        public static OTSResultData<string> CreateCheckDataQR(string checkKey)
        {
            OTSResultData<string> ReData = new OTSResultData<string>();
            ReData.error = "创建标识失败";
            ReData.status = -1;
            // A null or empty key leaves the -1 failure result.
            if (!string.IsNullOrEmpty(checkKey))
            {
                string otsClientServerHost = AppConfigData.otsClientServerHost;
                // Host H and key K give H/api/FaceCheck/QRAfterScan?checkKey=K.
                string qrBackFileName = "{0}/api/FaceCheck/QRAfterScan?checkKey={1}".StrFormat(otsClientServerHost, checkKey);
                // The error branch runs only if StrFormat returns exactly this error text.
                if (qrBackFileName != "生成二维码错误")
                {
                    ReData.data = qrBackFileName;
                    ReData.status = 1;
                    ReData.error = "ok";
                }
                else
                {
                    ReData.error = "生成二维码错误";
                    ReData.status = -1;
                }
            }
            return ReData;
        }
    }
}
