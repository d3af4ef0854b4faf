// OIM SDK 的 Utils（JaltaVio.OIM.SDK.Client.Utils）：不另写一份，转到 Utils 部分（001）的同名类上
using JaltaVio.OIM.SDK.Client.Model.ReturnModel;

namespace JaltaVio.OIM.SDK.Client.Utils
{
    public static class Json
    {
        public static string ToJson(this object obj) => JaltaVio.OTSClient.Utils.Json.Json.ToJson(obj);

        public static T ToObject<T>(this string json) => JaltaVio.OTSClient.Utils.Json.Json.ToObject<T>(json);
    }

    public static class Rsa
    {
        public static string Encrypt(string xmlKey, string text) => JaltaVio.OTSClient.Utils.Rsa.Encrypt(xmlKey, text);

        public static string Decrypt(string xmlKey, string text) => JaltaVio.OTSClient.Utils.Rsa.Decrypt(xmlKey, text);
    }

    public static class NetHelper
    {
        /// <summary>
        /// POST 一个 json，回复读成 ResultData&lt;T&gt;
        /// </summary>
        public static ResultData<T> PostData<T>(string url, string json, bool isReturn, out bool netIsOk)
        {
            return Json.ToObject<ResultData<T>>(JaltaVio.OTSClient.Utils.Net.NetHelper.SetPostData(url, json, isReturn, out netIsOk));
        }
    }
}

namespace JaltaVio.OIM.SDK.Client.Utils.Extend
{
    public static class Ext
    {
        public static string StrFormat(this string value, params object[] args) => JaltaVio.OTSClient.Utils.Extend.Ext.StrFormat(value, args);

        public static bool IsEmpty(this string value) => JaltaVio.OTSClient.Utils.Extend.Ext.IsEmpty(value);
    }
}

namespace JaltaVio.OIM.SDK.Client.Utils.RSAUtil
{
}
