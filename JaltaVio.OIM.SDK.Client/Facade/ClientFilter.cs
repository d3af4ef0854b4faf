/*
 * Keeps the filter keys in OimMessageData.LocalFilter in step with the filters bound to the server
 * session. BindFilter and RemoveFilter change the local list first and then send the same model to
 * the server. The local change stays even if the request fails. GetFilterKeyList only asks the
 * server. TxImControl matches incoming TXIM messages against LocalFilter, and RegisterSession
 * clears it.
 */
using JaltaVio.OIM.SDK.Client.Data;
using JaltaVio.OIM.SDK.Client.Model.ParamModel;
using JaltaVio.OIM.SDK.Client.Model.ReturnModel;
using JaltaVio.OIM.SDK.Client.Utils;
using JaltaVio.OIM.SDK.Client.Utils.Extend;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JaltaVio.OIM.SDK.Client.Facade
{
    public static class ClientFilter
    {
        /// <summary>
        /// 绑定过滤器
        /// </summary>
        public static Model.ReturnModel.ResultData<string> BindFilter(Model.ParamModel.BindFilterModel paramData)
        {
            // AddRange does not check for duplicates, so a key bound twice is listed twice; a null
            // filters list throws here before any request is sent.
            OimMessageData.LocalFilter.AddRange(paramData.filters);
            var r = ClinetRequestBase.Request<BindFilterModel, string>("ClientFilter/SessionBindFilter", paramData, "绑定过滤器失败");
            return r;
        }

        /// <summary>
        /// 移除过滤器
        /// </summary>
        /// <param name="paramData"></param>
        /// <returns></returns>
        public static Model.ReturnModel.ResultData<string> RemoveFilter(Model.ParamModel.BindFilterModel paramData)
        {
            // RemoveAll drops every copy of each key, using List.Contains, which compares
            // case-sensitively.
            OimMessageData.LocalFilter.RemoveAll(p => paramData.filters.Contains(p));
            var r = ClinetRequestBase.Request<BindFilterModel, string>("ClientFilter/SessionRemoveFilter", paramData, "解绑失败");
            return r;
        }

        /// <summary>
        /// 获取过滤器key列表接口
        /// </summary>
        /// <returns></returns>
        public static Model.ReturnModel.ResultData<List<string>> GetFilterKeyList(Model.ParamModel.BindFilterModel paramData)
        {
            return ClinetRequestBase.Request<BindFilterModel, List<string>>("ClientFilter/GetSessionFilterKeyList", paramData, "获取过滤器列表失败");
        }
    }
}
