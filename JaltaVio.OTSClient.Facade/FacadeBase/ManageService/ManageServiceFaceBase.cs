/*
 * Keeps one static list of manage-server hosts, fills it from locally stored and downloaded host
 * lists, and uses it to route API calls. LoadServerHostList has to run first, because it builds
 * the list and picks the default and in-use host. For each call, GetUseServerHostList orders the
 * hosts and GetApiResultData posts to them in that order. A host that answers is marked in use and
 * a host that fails is marked in error. Each reply's data field is RSA-decrypted through
 * FacadeSecurity.ManageC2 and then deserialized into the caller's type, and
 * AppConfigData.otsClientServerHost follows whichever host is in use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JaltaVio.OTSClient.Model.App.AppModel;
using JaltaVio.OTSClient.Utils;
using JaltaVio.OTSClient.Utils.Net;
using JaltaVio.OTSClient.Utils.Json;
using JaltaVio.OTSClient.AppData;
using JaltaVio.OTSClient.Model.Api.ManageService.BaseModel;
using static JaltaVio.OTSClient.AppData.ApiMap;
using JaltaVio.OTSClient.Utils.Extend;
using JaltaVio.OTSClient.Utils.GlobalLog;

namespace JaltaVio.OTSClient.Facade
{
	/// <summary>
	/// 主要负责普通工具api基础
	/// </summary>
	public class ManageServiceFaceBase
	{
		public static List<ServerHostItemModel> ServerHostList = new List<ServerHostItemModel>();

		public static void LoadServerHostList()
		{
			// Existing entries are kept, so calling this again merges new hosts into the list
			// instead of rebuilding it.
			if (ServerHostList == null) ServerHostList = new List<ServerHostItemModel>();

			//加载本地存储的服务器地址
			if (AppConfigData.otsClientLocalServerHostList.Any())
			{
				foreach (var item in AppConfigData.otsClientLocalServerHostList)
				{
					// A local host already in the list is skipped. A new one is stored lower-cased
					// with spaces removed and starts with no error, not default and not in use.
					if (!ServerHostList.Any(p => p.serverHost.ToLower() == item.ToLower()))
					{
						ServerHostList.Add(new ServerHostItemModel
						{
							serverHost = item.ToLower().Trim().Replace(" ", ""),
							isLocal = true,
							isError = false,
							isDefault = false,
							isUse = false,
							isWeb = false,
							lastNetErrorTime = null,
							netErrorCount = 0
						});
					}
				}
			}

			//加载周期缓存下拉的服务器地址
			if (AppConfigData.otsClientServerHostList.Any())
			{
				foreach (var item in AppConfigData.otsClientServerHostList)
				{
					// A downloaded host that is already listed only gets isWeb set, so a host
					// known both locally and from the web keeps isLocal = true.
					var _serverHost = ServerHostList.FirstOrDefault(p => p.serverHost.ToLower() == item.ToLower());
					if (_serverHost != null)
					{
						_serverHost.isWeb = true;
					}
					else
					{
						ServerHostList.Add(new ServerHostItemModel
						{
							serverHost = item.ToLower().Trim().Replace(" ", ""),
							isLocal = false,
							isError = false,
							isDefault = false,
							isUse = false,
							isWeb = true,
							lastNetErrorTime = null,
							netErrorCount = 0
						});
					}
				}
			}

			//浏览器初次加载设置首选地址
			if (!AppConfigData.tempOtsClientServerHost.IsNullOrEmpty())
			{
				// The first-load host becomes the only default and in-use entry and is written to
				// otsClientServerHost. If it matches no entry, nothing changes.
				var _serverHost = ServerHostList.FirstOrDefault(p => p.serverHost.ToLower() == AppConfigData.tempOtsClientServerHost.ToLower().Trim().Replace(" ", ""));
				if (_serverHost != null)
				{
					foreach (var item in ServerHostList)
					{
						item.isDefault = false;
						item.isUse = false;
					}
					_serverHost.isDefault = true;
					_serverHost.isUse = true;
					AppConfigData.otsClientServerHost = _serverHost.serverHost;
				}
			}

			//浏览器再次加载设置默认服务器地址
			if (AppConfigData.otsClientServerHost.IsNullOrEmpty())
			{
				// This runs only when no host is configured yet, and then the first default entry
				// becomes the configured host.
				var defaultServerHost = ServerHostList.FirstOrDefault(p => p.isDefault == true);
				if (defaultServerHost != null)
				{
					AppConfigData.otsClientServerHost = defaultServerHost.serverHost;
				}
			}
		}

		/// <summary>
		/// Returns the host marked in use. If none is marked, it picks one at random, preferring
		/// local hosts, and marks it in use. Example: with two local hosts and one web-only host,
		/// Next(0, 2) chooses between the two local ones. If the list is empty it returns an empty
		/// string.
		/// </summary>
		private static string GetIsUseHost()
		{
			var isUseServerHost = ServerHostList.FirstOrDefault(p => p.isUse == true);
			string r = "";
			if (isUseServerHost == null)
			{
				var list = ServerHostList.Where(p => p.isLocal == true).ToList();
				if (!list.Any()) list = ServerHostList.ToList();
				if (list.Any())
				{
					var randomNum = new Random().Next(0, list.Count());
					r = list[randomNum].serverHost;
					SetServerHostIsUse(r);
				}
			}
			else
			{
				r = isUseServerHost.serverHost;
			}
			return r;
		}

		/// <summary>
		/// Makes the named host the only in-use entry, clears its error flag and syncs
		/// otsClientServerHost. An unknown name changes nothing. Each use of a non-default host
		/// raises unDefaultUseCount, which GetUseServerHostList checks.
		/// </summary>
		private static void SetServerHostIsUse(string serverHost)
		{
			var _serverHost = ServerHostList.FirstOrDefault(p => p.serverHost.ToLower() == serverHost.ToLower());
			if (_serverHost != null)
			{
				foreach (var item in ServerHostList)
				{
					item.isUse = false;
				}
				AppConfigData.otsClientServerHost = serverHost;
				_serverHost.isUse = true;
				_serverHost.isError = false;
				if (!_serverHost.isDefault)
				{
					_serverHost.unDefaultUseCount = _serverHost.unDefaultUseCount + 1;
				}
			}
		}

		/// <summary>
		/// Records a network failure. The error flag moves the host to the end of the try order,
		/// and the time comes from AppConfigData.globalDateTime.
		/// </summary>
		private static void SetServerHostIsError(string serverHost)
		{
			var _serverHost = ServerHostList.FirstOrDefault(p => p.serverHost.ToLower() == serverHost.ToLower());
			if (_serverHost != null)
			{
				_serverHost.isError = true;
				_serverHost.netErrorCount = _serverHost.netErrorCount + 1;
				_serverHost.lastNetErrorTime = AppConfigData.globalDateTime;
			}
		}

		/// <summary>
		/// Builds the try order for one request: 99 for hosts in error, 1 for a default host that
		/// is in use, and 10 for the rest, sorted ascending. Example: A (default, in use), B
		/// (error) and C give the order A, C, B.
		/// </summary>
		private static List<ServerHostItemModel> GetUseServerHostList()
		{
			var list = new List<ServerHostItemModel>();
			try
			{
				lock (ServerHostList)
				{
					foreach (var item in ServerHostList)
					{
						item.order = 10;
						item.goDefault = false;
						if (item.isError)
						{
							item.order = 99;
						}
						else if (item.isDefault && item.isUse)
						{
							item.order = 1;
						}

						// When more than five uses have gone to a non-default host, the counter
						// resets and the default host gets order 0 with its error cleared. The
						// next request then tries the default host first, even if it failed
						// before.
						if (item.isUse && item.isDefault == false && item.unDefaultUseCount > 5)
						{
							item.unDefaultUseCount = 0;
							item.goDefault = true;
						}
					}
					if (ServerHostList.Any(p => p.goDefault))
					{
						var defaultServerHost = ServerHostList.FirstOrDefault(p => p.isDefault == true);
						if (defaultServerHost != null)
						{
							defaultServerHost.isError = false;
							defaultServerHost.order = 0;
						}
						ServerHostList.ForEach(p =>
						{
							p.goDefault = false;
						});
					}
				}
			}
			catch { }
			// The sort runs outside the try block, so a list is returned even if the ordering loop
			// threw.
			list = ServerHostList.OrderBy(p => p.order).ToList();
			return list;
		}

		public static ApiItem GetServiceApi(string api_FunctionName, bool isHostListGet = false)
		{
			return GetApi(GetIsUseHost(), api_FunctionName);
		}

		/// <summary>
		/// Throws for an unknown API name. ApiUrl is always built from the host passed in, so host
		/// h with API x/y gives h/api/x/y. The separate host field takes the passed host only for
		/// reloadable APIs; otherwise it takes the default entry.
		/// </summary>
		public static ApiItem GetApi(string api_host, string api_FunctionName)
		{
			var _api = OTSClientManageAPI.GetApiUrl(api_FunctionName);
			if (_api == null)
			{
				throw new Exception("unknown api_FunctionName");
			}
			if (_api.isReLoad)
			{
				_api.host = api_host;
			}
			else
			{
				var _serverHost = ServerHostList.FirstOrDefault(p => p.isDefault == true);
				if (_serverHost != null)
				{
					_api.host = _serverHost.serverHost;
				}
			}

			_api.ApiUrl = string.Format("{0}/api/{1}", api_host, _api.API);
			return _api;
		}

        /// <summary>
        /// 统一获取api结果值的方法
        /// </summary>
        /// <typeparam name="R">返回类型</typeparam>
        /// <typeparam name="P">请求类型</typeparam>
        /// <param name="apiParam">请求数据</param>
        /// <param name="apiAction">请求api</param>
        /// <param name="isUpdate">即时更新</param>
        /// <param name="isPostAllHost">调用所有host</param>
        /// <returns>返回实体</returns>
        protected static ManageResultData<R> GetApiResultData<R, P>(ManageRequestData<P> apiParam, string apiAction, bool isUpdate = false, bool isPostAllHost = false)
		{
            //实例化写日志的对象
            WriteGloablLogParam writeGLogParam = new WriteGloablLogParam("ManageServiceFaceBase.GetApiResultData");
            GlobalLogHelper.WriteGloablLog(writeGLogParam, NowGlobalLogState.Begin, "ManageServiceFaceBase开始加载", null, new GlobalLogParamModel("apiParam", apiParam), new GlobalLogParamModel("api_Url", apiAction));
            ManageResultData<R> entity = new ManageResultData<R>();
            ApiItem hostApi = null;
            try
            {
                bool netIsOk = false;
                string result = string.Empty;
                List<ManageResultDataStrAndNet> entity1List = new List < ManageResultDataStrAndNet >();

                // Without isPostAllHost, the loop stops at the first host that answers. For
                // reloadable APIs, a failing host is marked in error and the next host is tried.
                // Non-reloadable APIs stop after the first host whatever the outcome. With
                // isPostAllHost, every host is posted to and each raw reply is kept in
                // entity1List.
                foreach (var itemHost in GetUseServerHostList())
                {
                    hostApi = GetApi(itemHost.serverHost, apiAction);
                    result = NetHelper.SetPostData1(hostApi.ApiUrl, "POST", apiParam.ToString(), true, out netIsOk);
                    entity1List.Add(new ManageResultDataStrAndNet
                    {
                        ReDataStr = result,
                        NetIsOk = netIsOk
                    });
                    GlobalLogHelper.WriteGloablLog(writeGLogParam, NowGlobalLogState.Variable, "result", null, new GlobalLogParamModel("result", result));
                    GlobalLogHelper.WriteGloablLog(writeGLogParam, NowGlobalLogState.Variable, "api_Url.ApiUrl", null, new GlobalLogParamModel("api_Url.ApiUrl", hostApi.ApiUrl));

                    if(!isPostAllHost)
                    {
                        if (hostApi.isReLoad)
                        {
                            if (netIsOk)
                            {
                                ManageServiceFaceBase.SetServerHostIsUse(itemHost.serverHost);
                                break;
                            }
                            else
                            {
                                ManageServiceFaceBase.SetServerHostIsError(itemHost.serverHost);
                            }
                        }
                        else
                        {
                            //API接口不进行检测
                            break;
                        }
                    }
                }

                // netIsOk and result come from the last host tried, which is the host that
                // answered when the loop broke on success.
                if (!isPostAllHost)
                {
                    if (netIsOk)
                    {
                        var entityIsPost = ConvertResultData(result);
                        // The envelope's ReData is ciphertext. It is decrypted with the client
                        // private key and the resulting JSON is read into R, while ReMsg and State
                        // are copied from the envelope.
                        var data = FacadeSecurity.ManageC2(entityIsPost.ReData.ToString());
                        entity.ReMsg = entityIsPost.ReMsg;
                        entity.ReData = data.ToObject<R>();
                        entity.State = entityIsPost.State;
                        GlobalLogHelper.WriteGloablLog(writeGLogParam, NowGlobalLogState.Variable, "netIsOk=true", null, new GlobalLogParamModel("data", data), new GlobalLogParamModel("entity", entityIsPost));
                    }
                    else
                    {
                        entity.ReMsg = result;
                        entity.State = -1;
                        GlobalLogHelper.WriteGloablLog(writeGLogParam, NowGlobalLogState.Variable, "netIsOk=false", null, new GlobalLogParamModel("model", entity));
                    }
                }
                else
                {
                    // Each host that answered adds one decrypted entry to ReDataList and sets
                    // netIsok. Hosts that failed are left out, so three hosts with two answering
                    // give two entries.
                    entity.isPostAllHost = true;
                    entity.ReDataList = new List<ManageResultDataForList<R>>();
                    int successCount = 0;
                    foreach (var itemResult in entity1List)
                    {
                        if (itemResult.NetIsOk)
                        {
                            var entityIsPost = ConvertResultData(itemResult.ReDataStr);
                            var data = FacadeSecurity.ManageC2(entityIsPost.ReData.ToString());
                            var entity1i = new ManageResultDataForList<R>();
                            entity1i.ReMsg = entityIsPost.ReMsg;
                            entity1i.ReData = data.ToObject<R>();
                            entity1i.State = entityIsPost.State;
                            entity.ReDataList.Add(entity1i);
                            entity.netIsok = true;

                            GlobalLogHelper.WriteGloablLog(writeGLogParam, NowGlobalLogState.Variable, "netIsOk=true", null, new GlobalLogParamModel("data", data), new GlobalLogParamModel("entity", entityIsPost));
                            successCount++;
                        }
                    }
                    // When no host answered, all raw replies are serialized into ReMsg, so every
                    // failure text is kept.
                    if (successCount == 0)
                    {
                        entity.ReMsg = entity1List.ToJson();
                        entity.netIsok = false;
                        entity.State = -1;
                        GlobalLogHelper.WriteGloablLog(writeGLogParam, NowGlobalLogState.Variable, "netIsOk=false", null, new GlobalLogParamModel("model", entity));
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors from the two log upload APIs are written with the extra true argument.
                // Looking these APIs up calls GetIsUseHost, which may mark a host in use.
                var serviceApi = GetServiceApi("/log/GetIsHaveLogMd5", false); //云端日志显示的api
                var serviceApi2 = GetServiceApi("/log/SaveMajorLogInfo", false); //云端日志显示的api
                if (hostApi != null && (hostApi.API == serviceApi.API || hostApi.API == serviceApi2.API))
                {
                    LogHelper.WriteErrorLog("GetApiResultData", InteractionSign.ParamsEmpty, ex, hostApi.API, true);
                }
                else
                {
                    LogHelper.WriteErrorLog("GetApiResultData", InteractionSign.ParamsEmpty, ex, hostApi == null ? apiAction : hostApi.API);
                }
                // Any exception, including a failed decryption or deserialization, becomes State
                // -1 with the exception message, so callers always get an entity back.
                entity.ReMsg = ex.Message;
                entity.State = -1;
                GlobalLogHelper.WriteGloablLog(writeGLogParam, NowGlobalLogState.Variable, "GetApiResultData出现异常", ex, new GlobalLogParamModel("api_Url", hostApi));
            }
            GlobalLogHelper.WriteGloablLog(writeGLogParam, NowGlobalLogState.End, "GetApiResultData运行结束", null, new GlobalLogParamModel("model", entity));
            return entity;
        }

        /// <summary>
        /// Parses the reply in three passes: the raw text to a JSON value, that value's text to
        /// ManageResultData&lt;string&gt;, then that object's text to
        /// ManageResultData&lt;string&gt; again. This unwraps a reply whose JSON was itself encoded
        /// as a string.
        /// </summary>
        private static ManageResultData<string> ConvertResultData(string result)
        {
            ManageResultData<string> entity = new ManageResultData<string>();
            return Newtonsoft.Json.JsonConvert.DeserializeObject<ManageResultData<string>>(
                Newtonsoft.Json.JsonConvert.DeserializeObject<ManageResultData<string>>(
                    Newtonsoft.Json.JsonConvert.DeserializeObject(result).ToString())
                .ToString());
        }
        
    }
}
