/*
 * Works out the comma-separated list of OTS server hosts, preferring a network copy over the local
 * configuration. LoadServerHostList first calls LoadLocalServerHostList. That method reads and
 * validates the "ServerHostList" app setting, falls back to a built-in list, and stores the
 * entries in the shared AppConfigData.otsClientLocalServerHostList. It then picks a random entry
 * as tempOtsClientServerHost and triggers the base class load. Next, LoadServerHostList asks the
 * manage API for the school's list and, if that fails validation, tries a JSON file on each local
 * host in turn. CheckServerHostList is the validity test at every stage.
 */
using JaltaVio.OTSClient.AppData;
using JaltaVio.OTSClient.Model.Api.ManageService.BaseModel;
using JaltaVio.OTSClient.Model.App.AppModel;
using JaltaVio.OTSClient.Utils;
using JaltaVio.OTSClient.Utils.Extend;
using JaltaVio.OTSClient.Utils.Json;
using JaltaVio.OTSClient.Utils.Net;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JaltaVio.OTSClient.Facade.OTSClientManageService
{
    /// <summary>
    /// Holds only static members; the base class supplies GetApiResultData and its own
    /// LoadServerHostList.
    /// </summary>
    public class ServerHostListService: ManageServiceFaceBase
    {
        #region app.config 里配置的ServerHostList 在 此类中被 LoadLocalServerHostList()方法 读取

        /// <summary>
        /// 获取 目标服务器的 ServerHostList
        /// </summary>
        public static ManageResultData<ServerHostListModel> GetServiceServerHostList(string schoolCode)
        {
            // Returned as constructed if the call throws, so callers must cope with an unfilled
            // result object.
            ManageResultData<ServerHostListModel> reObject = new ManageResultData<ServerHostListModel>();
            try
            {
                ManageRequestData<string> paramobj = new ManageRequestData<string>()
                {
                    ParamData = schoolCode,
                    SchoolCode = schoolCode
                };
                // The school code is sent both as the payload and as the request's school code.
                reObject = GetApiResultData<ServerHostListModel, string>(paramobj, "/config/GetServerHostListJson", false, false);
                return reObject;
            }
            catch (Exception ex)
            {
                return reObject;
            }
        }

        /// <summary>
        /// 通过学校code，获取 serverHostList的 JSON字段
        /// </summary>
        private static string GetServerHostListForApi(string schoolCode)
        {
            string serverHostList = string.Empty;
            try
            {
                ManageResultData<ServerHostListModel> reObject = GetServiceServerHostList(schoolCode);
                // Accepts the API value only when the state is not the Exception state and the
                // list text is non-empty. A null ReData throws here, and the catch returns empty.
                if (reObject.State != ManageResultStateEnmu.Exception.GetHashCode() && !string.IsNullOrEmpty(reObject.ReData.ServerHostList))
                {
                    serverHostList = reObject.ReData.ServerHostList;
                }
            }
            catch { }
            return serverHostList;
        }

        /// <summary>
        /// 通过学校code，获取 serverHostList的 JSON字段
        /// </summary>
        private static string GetServerHostListForJosnFile(string serverHost,string schoolCode)
        {
            string serverHostList = string.Empty;
            try
            {
                // The r value changes on every call, so caches cannot return a stale file. For
                // example, host H and school S give
                // H/ServerHostListData/S/ServerHostListJson.json?r=...
                string api = $"{serverHost}/ServerHostListData/{schoolCode}/ServerHostListJson.json?r={DateTime.Now.ToBinary()}";

                bool isExists = false;

                // The download helper sets isExists, and the JSON is parsed only when it reports
                // success. The 2000 is passed straight through to the helper.
                string jsonStr = AppEasyNetHelper.DownLoadString(api,ref isExists, 2000);

                if (isExists)
                {
                    var jsonObjct = JaltaVio.OTSClient.Utils.Json.Json.ToJson(jsonStr);

                    // A reply without a ServerHostList member throws here and is caught, leaving
                    // the result empty.
                    if (!string.IsNullOrEmpty(jsonObjct.ServerHostList.ToString()))
                    {
                        serverHostList = jsonObjct.ServerHostList.ToString();
                    }
                }

            }
            catch { }
            return serverHostList;
        }



        /// <param name="listIsOK">表示 得到ServerHostList 是否正常</param>
        private static string GetServerHostForNet(string schoolCode,out bool listIsOK)
        {
            // Reads the shared list that LoadLocalServerHostList fills, so it must run after that
            // method; LoadServerHostList keeps this order.
            var localHostList = AppConfigData.otsClientLocalServerHostList;
            string serverHostList = string.Empty;
            listIsOK = false;//表示 得到ServerHostList 是否正常
            try
            {
                //api的方式优先
                serverHostList = GetServerHostListForApi(schoolCode);
                listIsOK = CheckServerHostList(serverHostList);
                if (!listIsOK)
                {
                    // Hosts are tried in configured order, and the loop stops at the first file
                    // whose list passes CheckServerHostList. If none passes, listIsOK stays false
                    // and the caller uses the local list.
                    foreach (var ot in localHostList)
                    {
                        serverHostList = GetServerHostListForJosnFile(ot, schoolCode);
                        listIsOK = CheckServerHostList(serverHostList);

                        if (listIsOK)
                        {
                            break;
                        }
                    }
                }
            }
            catch
            {
                serverHostList = string.Empty;
            }
            return serverHostList;
        }


        /// <summary>
        /// 加载服务器列表
        /// </summary>
        public static string LoadServerHostList(string schoolCode)
        {
            // Called first because it fills the shared host list that GetServerHostForNet walks as
            // a fallback.
            string localServerHostList = LoadLocalServerHostList();
            string serverHostList = string.Empty;
            bool listIsOk = false;

            string netServerHostList = GetServerHostForNet(schoolCode, out listIsOk);

            if (listIsOk)
            {
                // Net lists get the same normalization as CheckServerHostList, so "A.host, B.host"
                // becomes "a.host,b.host".
                serverHostList = netServerHostList.ToLower().Replace(" ", "");
            }
            else
            {
                serverHostList = localServerHostList;
            }

            return serverHostList;
        }

        /// <summary>
        /// 加载服务器列表
        /// </summary>
        public static string LoadLocalServerHostList()
        {
            // Built-in fallback, used when reading the setting throws or its value fails
            // validation.
            string tempLocalHost = "http://hosts-primary.example/,https://hosts-backup.example/";//临时 列表

            string serverHostList = string.Empty;
            try
            {
                //Local只从config文件中
                serverHostList = AppHelper.GetAppSettingsValue("ServerHostList");

                // If reading or normalizing throws, the catch below switches to the built-in list.
                serverHostList = serverHostList.ToLower().Replace(" ", "");

                bool isok = CheckServerHostList(serverHostList);

                if (!isok)
                {
                    serverHostList = tempLocalHost;
                }
            }
            catch
            {
                serverHostList = tempLocalHost;
            }

            try
            {
                //将 string 类型的地址，转换成列表对象，避免每次获取时，重新解析一次
                JaltaVio.OTSClient.AppData.AppConfigData.otsClientLocalServerHostList.Clear();
                // Cleared and refilled in place, so existing references to the shared list see the
                // new entries. If clearing throws, the catch replaces the list with a new instance
                // and fills that.
                JaltaVio.OTSClient.AppData.AppConfigData.otsClientLocalServerHostList.AddRange(serverHostList.Split(',').ToList());
            }
            catch
            {
                JaltaVio.OTSClient.AppData.AppConfigData.otsClientLocalServerHostList = new List<string>();
                JaltaVio.OTSClient.AppData.AppConfigData.otsClientLocalServerHostList.AddRange(serverHostList.Split(',').ToList());
            }

            //获得 客户端启动时，随机选择的一台使用的 服务器地址
            Random rd = new Random();//获得随机数对象
            // Split always yields at least one entry, so Count is at least 1 and Next(0, Count)
            // gives a valid index; with two hosts it picks 0 or 1.
            int index = rd.Next(0, JaltaVio.OTSClient.AppData.AppConfigData.otsClientLocalServerHostList.Count);//计算出随机范围内数值
            AppConfigData.tempOtsClientServerHost = AppConfigData.otsClientLocalServerHostList[index];

            //加载 网络服务器地址列表 OtsClientServerHostRegulation.ServerHostList
            ManageServiceFaceBase.LoadServerHostList();

            // Returns the normalized string, not the list.
            return serverHostList;
        }


        /// <summary>
        /// 从服务器上 或者 本地获取的 ServerHostList 是否合格
        /// </summary>
        public static bool CheckServerHostList(string serverHostList)
        {
            bool isok = true;
            // Runs before the try, so the argument must not be null. Normalizing lets " a , b "
            // pass as "a,b".
            serverHostList = serverHostList.ToLower().Replace(" ", "");
            try
            {
                if (!serverHostList.IsNullOrEmpty())
                {
                    // Any empty segment fails the whole list: "a,,b" and the trailing comma in
                    // "a,b," both give false, while "a,b" gives true.
                    var serverHostListDic = serverHostList.ToLower().Split(',').ToList();
                    serverHostListDic.ForEach(i =>
                    {
                        if (i.IsNullOrEmpty())
                        {
                            isok = false;
                        }
                    });
                }
                else
                {
                    isok = false;
                }
            }
            catch { isok = false; }
            return isok;
        }
        #endregion
    }
}
