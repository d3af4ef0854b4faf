using JaltaVio.OTSClient.AppData;
using JaltaVio.OTSClient.Model.Api.OTSService.BaseModel;
using JaltaVio.OTSClient.Model.App.AppModel;
using JaltaVio.OTSClient.Utils.Json;

namespace JaltaVio.OTSClient.Business.LocalData
{
    /// <summary>
    /// 页面读取租户配置项
    /// </summary>
    public static class WebConfigData
    {
        public static string GetConfigData(KeyValueModel param)
        {
            return Json.ToJson(new OTSResultData<string> { data = SessionConfigInfoData.Get<string>(param.key, param.defaultValue), error = "", status = 1 });
        }
    }

    /// <summary>
    /// 页面存取会话数据
    /// </summary>
    public static class WebSessionData
    {
        public static string SetSessionData(KeyValueModel param)
        {
            SessionData.Set(param.key, param.setValue);
            return Json.ToJson(new OTSResultData<string> { data = param.setValue, error = "", status = 1 });
        }

        public static string GetSessionData(KeyValueModel param)
        {
            var value = SessionData.Get<object>(param.key);
            return Json.ToJson(new OTSResultData<string> { data = value == null ? param.defaultValue : value as string ?? Json.ToJson(value), error = "", status = 1 });
        }
    }
}
