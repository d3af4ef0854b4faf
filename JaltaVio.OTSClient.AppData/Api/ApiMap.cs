/*
 * Keeps two process-wide API tables, each holding a host and a list of named endpoints. Callers
 * register items with AddApi; GetApiUrl then finds one by code, writes its full URL (the host
 * followed by the item's API path) into that stored item and returns it.
 */
using JaltaVio.OTSClient.Model.App.AppModel;
using JaltaVio.OTSClient.Utils;
using JaltaVio.OTSClient.Utils.Extend;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JaltaVio.OTSClient.AppData
{
    public static class ApiMap
    {
        public static ApiObject OTSApi { get; set; } = new ApiObject();
        public static ApiObject OTSClientManageAPI { get; set; } = new ApiObject();
    }

    public class ApiObject
    {
        public string ApiHost { get; set; }

        public List<OTSHostItem> ApiHostList { get; set; }
        /// <summary>
        /// ApiItem 列表
        /// </summary>
        public List<ApiItem> APIs { get; set; } = new List<ApiItem>();
        /// <summary>
        /// 添加API
        /// </summary>
        /// <param name="apiData"></param>
        public void AddApi(ApiItem apiData)
        {
            // Null items are dropped without notice.
            if (apiData != null)
            {
                bool havReLoad = apiData.isReLoad;
                APIs.Add(apiData);
            }
        }
        /// <summary>
        /// 根据code获取前缀的Api
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public ApiItem GetApiUrl(string code)
        {
            ApiItem apiData = null;
            try
            {
                // Codes match ignoring case, outer spaces and inner spaces, so "Get User" finds
                // "getuser".
                if (APIs.Any(p => p.code.ToLower().Trim().Replace(" ", "") == code.ToLower().Trim().Replace(" ", "")))
                {
                    apiData = APIs.FirstOrDefault(p => p.code.ToLower().Trim().Replace(" ", "") == code.ToLower().Trim().Replace(" ", ""));
                    // This writes onto the item held in APIs, so later readers of the list see the
                    // built URL too.
                    apiData.ApiUrl = "{0}{1}".StrFormat(ApiHost, apiData.API);
                }
            }
            catch (Exception ex)
            {
                // A null code throws inside the try; it is logged and null is returned, the same
                // as when nothing matches.
                LogHelper.WriteErrorLog("GetApiUrl()", 5, ex);
            }

            return apiData;
        }

    }
}
