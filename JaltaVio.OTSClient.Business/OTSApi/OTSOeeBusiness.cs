/*
 * Builds the QR login code for the OEE monitor page and throttles polling of the current OEE
 * state. GetOeeQr assembles a monitor URL from the configured host, a random number, the room,
 * source and signature fields and a schoolCode_userName id. It encodes that URL as a QR image and
 * returns a JSON result that stays a failure if anything throws. GetOeeNowState uses two static
 * fields as a cache, calling the service at most once per configured interval and otherwise
 * returning the last response.
 */
using JaltaVio.OTSClient.AppData;
using JaltaVio.OTSClient.Facade.OTSService;
using JaltaVio.OTSClient.Model.Api.OTSService;
using JaltaVio.OTSClient.Model.Api.OTSService.BaseModel;
using JaltaVio.OTSClient.Utils;
using JaltaVio.OTSClient.Utils.Extend;
using JaltaVio.OTSClient.Utils.Json;
using System;

namespace JaltaVio.OTSClient.Business.OTSApi
{
    public class OTSOeeBusiness
    {
        /// <summary>
        /// 获取扫码登录参数
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static string GetOeeQr(OeeQrParamModel param)
        {
            OeeQrBodyModel data = new OeeQrBodyModel();
            OTSResultData<string> result = new OTSResultData<string>
            {
                data = "",
                error = "生成二维码错误",
                status = (int)ResultState.FAIL
            };
            try
            {
                string userName = LoginUserInfo.userName;
                string schoolCode = AppConfigData.schoolCode;
                Random rd = new Random();
                // The r value is a random number from 0 to 999999, for example r=482113, which
                // varies the URL between calls; the host falls back to the shown default when
                // app_oeeHost is not configured.
                data.QrURL = "{0}/monitor.html?r={1}&roomeNo={2}&sourceId={3}&userSig={4}&userId={5}".StrFormat(
                     SessionConfigInfoData.Get<string>("app_oeeHost", "https://oee.example/oxer/"),
                     rd.Next(0, 1000000),
                     param.roomeNo, param.sourceId, param.userSig,
                    "{0}_{1}".StrFormat(schoolCode, userName)
                    );
                data.QrImage = QRHelper.encoding(data.QrURL);
                result.data = data.ToJson();
                result.error = "二维码生成成功";
                result.status = 1;
            }
            catch (Exception ex)
            {
                // On any exception the preset failure with empty data is returned, so the caller
                // still receives a JSON result.
                LogHelper.WriteErrorLog("GetOeeQr", 8, ex);
            }
            return result.ToJson();
        }

        /// <summary>
        /// Starting at 1970 makes the first call exceed any interval, so it always fetches.
        /// </summary>
        static DateTime LastOeeNowStateDate = new DateTime(1970, 1, 1);
        static string LastOeeNowStateData;

        public static string GetOeeNowState(OeeCheckStateParamModel param)
        {
            // Before the first successful fetch this is null, and the cached value is also what is
            // returned when the fetch throws.
            string result = LastOeeNowStateData;
            try
            {
                DateTime dt=DateTime.Now;
                int OeeInterval = SessionConfigInfoData.Get<int>("web_oeeInterval",30);
                // If the clock is set back before the stored time, no fetch happens and cached
                // data is returned until the clock passes it again.
                if (dt >= LastOeeNowStateDate)
                {
                    // With the default of 30 seconds, a call 12 seconds after the last fetch
                    // returns the cached string, while a call at 30 seconds or later fetches anew.
                    if ((dt - LastOeeNowStateDate).TotalSeconds >= OeeInterval)
                    {
                        LastOeeNowStateDate = dt;
                        result = OTSOee.GetOeeNowState(param);
                        LastOeeNowStateData = result;
                    }
                }
            }
            catch  {
                //直接忽略不做任何多余的操作直接防止授课等界面报错？
            }
            return result;
        }
        


    }
}
