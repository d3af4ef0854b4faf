/*
 * Gathers the client's management-API calls for configuration, server time, log upload and log
 * checks, online and login reports, operation settings and update paths. Each method builds a
 * ManageRequestData and fills ParamData in one of three ways: a string passed through
 * FacadeSecurity.C2Manage, compressed JSON, or a plain school code. It then hands the request to
 * the inherited GetApiResultData with a route. Shared inputs come from AppConfigData.schoolCode,
 * LoginUserInfo.userName and the session value "userPCInfoMD5", which is sent as Finger. Error
 * handling differs by method: some return defaults or fallbacks, some log and rethrow, and some
 * have no try block at all.
 */
using System;
using JaltaVio.OTSClient.Model.Api.ManageService;
using JaltaVio.OTSClient.AppData;
using JaltaVio.OTSClient.Model.Api.ManageService.BaseModel;
using JaltaVio.OTSClient.Model.App.AppModel;
using JaltaVio.OTSClient.Utils.Json;
using JaltaVio.OTSClient.Model.App.AppModel.UnifiedVersion;
using Newtonsoft.Json;
using System.Collections.Generic;
using JaltaVio.OTSClient.Utils;
using JaltaVio.OTSClient.Model.SQLite.appLogDB;

namespace JaltaVio.OTSClient.Facade.OTSClientManageService
{
    /// <summary>
    /// 获取配资数据
    /// </summary>
    public class OTSGetConfigData : ManageServiceFaceBase
    {
        /// <summary>
        /// The school code is sent twice, once passed through C2Manage as ParamData and once as
        /// given in SchoolCode. There is no try block, so any exception from C2Manage or from the
        /// call reaches the caller.
        /// </summary>
        public static ManageResultData<ConfigModel> GetConfigModelData(string schoolCode)
        {
            string schoolCodeString = FacadeSecurity.C2Manage(schoolCode);
            ManageResultData<ConfigModel> result = new ManageResultData<ConfigModel>();
            ManageRequestData<string> requestData = new ManageRequestData<string>()
            {
                ParamData = schoolCodeString,
                SchoolCode = schoolCode
            };

            result = GetApiResultData<ConfigModel, string>(requestData, "/config/GetConfigData");
            return result;
        }

        /// <summary>
        /// 获取服务器端的时间
        /// </summary>
        /// <returns></returns>
        public static DateTime GetDateTime()
        {
            // The server time arrives as a string of seconds. If the reply has State -1, or
            // ConvertStringToDateTime rethrows a parse error, this method returns the local
            // DateTime.Now instead.
            try
            {
                ManageRequestData<string> requestData = new ManageRequestData<string>()
                {
                    ParamData = "",
                    SchoolCode = AppConfigData.schoolCode
                };

                ManageResultData<string> result = GetApiResultData<string, string>(requestData, "/config/GetServerTimeStamp");

                if (result.State != -1)
                    return ConvertStringToDateTime(result.ReData);
                else return DateTime.Now;
            }
            catch
            {
                return DateTime.Now;
            }

        }



        /// <summary>
        /// 上传日志文件
        /// </summary>
        public static ManageResultData<int> UploadLogInfo(AllLogInfo json, string api_Url="/log/SaveAllLogData", string schoolCode="")
        {
            ManageResultData<int> result = new ManageResultData<int>();
            ManageRequestData<string> requestData = new ManageRequestData<string>()
            {
                Finger = SessionData.Get<string>("userPCInfoMD5"),
            };
            // The log JSON is compressed with StrZipHelper.CompressString rather than passed
            // through C2Manage. With no try block here, serialization or network errors propagate
            // to the caller.
            string data = JsonConvert.SerializeObject(json);
            requestData.ParamData = StrZipHelper.CompressString(data);
            // schoolCode defaults to an empty string, so callers that omit it send an empty
            // SchoolCode. api_Url lets the same compressed payload go to another route.
            requestData.SchoolCode = schoolCode;
            result = GetApiResultData<int, string>(requestData, api_Url);

            return result;

        }

        ///<summary>
        /// 将string转化为时间
        /// </summary>
        /// <param name="timeStamp"></param>
        /// <returns></returns>
        private static DateTime ConvertStringToDateTime(string timeStamp)
        {
            try
            {
                // The base is the Unix epoch converted to local time. For a timestamp of "60" the
                // result is that base plus 60 seconds.
                DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
                // A null string returns DateTime.Now without parsing. An empty or non-numeric
                // string makes long.Parse throw, which is logged with code 7 and rethrown.
                if (timeStamp == null)
                {
                    return DateTime.Now;
                }
                long lTime = long.Parse(timeStamp);
                return dtStart.AddSeconds(lTime);
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrorLog("ConvertStringToDateTime", 7, ex);
                throw;
            }
        }
        #region 上传到单点登录账号中心的方法
        public static ManageResultData<int> UploadLoginInfo(LoginUserPCInfo info, string api_Url, bool isPostAllHost)
        {
            try
            {
                ManageResultData<int> result = new ManageResultData<int>();
                ManageRequestData<string> requestData = new ManageRequestData<string>()
                {
                    Finger = SessionData.Get<string>("userPCInfoMD5"),
                };
                // The caller's info object is changed in place: its userPCInfoMD5 and SchoolCode
                // are overwritten with the session fingerprint and configured school code before
                // it is serialized.
                info.userPCInfoMD5 = SessionData.Get<string>("userPCInfoMD5");
                requestData.SchoolCode = AppConfigData.schoolCode;
                info.SchoolCode = requestData.SchoolCode;

                //info加密
                requestData.ParamData = FacadeSecurity.C2Manage(JsonConvert.SerializeObject(info));
                // isPostAllHost is passed on by name to GetApiResultData. Any exception is logged
                // under "UploadLoginInfo" and rethrown, so the caller must handle failures.
                result = GetApiResultData<int, string>(requestData, api_Url, isPostAllHost: isPostAllHost);
                return result;
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrorLog("UploadLoginInfo", 7, ex);
                throw;
            }
        }
        /// <summary>
        /// 在线
        /// </summary>
        public static ManageResultData<int> ImLive()
        {
            //在线
            try
            {
                // The online report holds the school code, session fingerprint and user name,
                // serialized with the project's Json helper and then passed through C2Manage. The
                // fingerprint travels both inside this payload and as Finger.
                string str = Json.ToJson(new ImLiveModel
                {
                    SchoolCode = AppConfigData.schoolCode,
                    userPCInfoMD5 = SessionData.Get<string>("userPCInfoMD5"),
                    userName = LoginUserInfo.userName
                });
                ManageResultData<int> result = new ManageResultData<int>();
                ManageRequestData<string> requestData = new ManageRequestData<string>()
                {
                    ParamData = FacadeSecurity.C2Manage(str),
                    Finger = SessionData.Get<string>("userPCInfoMD5"),
                    SchoolCode = AppConfigData.schoolCode
                };

                // Sent with isPostAllHost set to true. Exceptions are logged under "ImLive" and
                // rethrown.
                result = GetApiResultData<int, string>(requestData, "/SingleLogin/Imlive", isPostAllHost: true);

                return result;
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrorLog("ImLive", 7, ex);
                throw;
            }
        }
        #endregion

        #region 帮助电子书全局配置
        public static ManageResultData<List<OperationClientModel>> GetOperationConfigModelData()
        {
            try
            {
                // Besides the school code and user name, the request carries
                // AppConfigData.programStartTime.
                string str = Json.ToJson(
                    new OperationClientParamModel
                    {
                        schoolCode = AppConfigData.schoolCode,
                        startTime = AppConfigData.programStartTime,
                        userName = LoginUserInfo.userName
                    });
                ManageRequestData<string> requestData = new ManageRequestData<string>()
                {
                    SchoolCode = AppConfigData.schoolCode,
                    ParamData = FacadeSecurity.C2Manage(str)
                };

                ManageResultData<List<OperationClientModel>> readCollection = GetApiResultData<List<OperationClientModel>, string>(requestData, "/OperationClient/GetOperationClientConfigData");
                return readCollection;
            }
            catch (Exception ex)
            {
                // Exceptions reach the caller unchanged and are not logged here.
                throw;
            }
        }

        #endregion

        /// <summary>
        /// 存储获取的配置地址
        /// </summary>
        /// <param name="verId"></param>
        public static void SetUpdateCount(int verId)
        {
            // Only AppConfigData.schoolCode is sent, as plain ParamData. The reply is discarded
            // and exceptions are swallowed.
            try
            {

                ManageRequestData<string> request
                    = new ManageRequestData<string>()
                    {
                        ParamData = AppConfigData.schoolCode
                    };
                GetApiResultData<object, string>(request, "/config/SetUpdateCount", true);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// 获取升级地址
        /// </summary>
        /// <returns></returns>
        public static string GetUpdatePath()
        {
            //是否需要自动更新
            string Url = string.Format("{0}{1}{2}{3}",
                AppConfigData.otsClientServerHost, "Upload/", AppConfigData.schoolCode, "/AutoupdateService.json");

            // Url starts as the host, "Upload/", the school code and "/AutoupdateService.json"
            // joined together. With host X/ and code S1 this gives
            // X/Upload/S1/AutoupdateService.json, and that value is kept when the server returns
            // State -1 or the call fails.
            try
            {
                ManageRequestData<string> request
                    = new ManageRequestData<string>()
                    {
                        ParamData = AppConfigData.schoolCode
                    };

                ManageResultData<dynamic> needUpdte
                    = GetApiResultData<dynamic, string>(request, "/config/GetUpdatePath", true);

                if (needUpdte.State != -1)
                {
                    // ReData is dynamic, so it is converted to string at run time. If that
                    // conversion throws, the catch leaves Url at the default built above.
                    Url = needUpdte.ReData;
                }
            }
            catch (Exception ex)
            {
                
            }
            return Url;
        }

        public static Dictionary<string, string> GetSingleUserConfigurationByUserName(string userName)
        {
            Dictionary<string, string> singUserConfig = new Dictionary<string, string>();
            try
            {
                ManageRequestData<string> request
                    = new ManageRequestData<string>();
                UserLoginInfoModel userInfo = new UserLoginInfoModel
                {
                    userName = userName,
                    schoolCode = AppConfigData.schoolCode
                };
                // Only userName and the configured school code are sent, as JSON passed through
                // C2Manage.
                request.ParamData = FacadeSecurity.C2Manage(JsonConvert.SerializeObject(userInfo));

                ManageResultData<dynamic> result = GetApiResultData<dynamic, string>(request,
                     "/config/GetSingleUserConfigurationByUserName");

                if (result.State != -1)
                {
                    // ToObject is bound at run time on the dynamic ReData. If that throws, for
                    // example when ReData is null, the catch returns the empty dictionary, so a
                    // failed call and an empty configuration look the same to the caller.
                    singUserConfig = result.ReData.ToObject<Dictionary<string, string>>();
                    return singUserConfig;
                }
                else
                {
                    return singUserConfig;
                }
            }
            catch (Exception ex)
            {
                return singUserConfig;
            }
        }



        /// <summary>
        /// 获取统一版本品牌数据集合(统一版本)
        /// </summary>
        /// <returns></returns>
        public static ManageResultData<UnifiedVersionData> GetUnifiedVersionDataList()
        {
            ManageResultData<UnifiedVersionData> result = new ManageResultData<UnifiedVersionData>();
            try
            {
                // Both ParamData and SchoolCode are empty strings, so this request names no
                // school.
                ManageRequestData<string> requestData = new ManageRequestData<string>()
                {
                    ParamData = "",
                    SchoolCode = ""
                };

                result = GetApiResultData<UnifiedVersionData, string>(requestData, "/config/GetUnifiedVersionDataList");
                return result;
            }
            catch (Exception ex)
            {
                // On an exception the freshly constructed result is returned with its default
                // field values.
                return result;
            }
        }

        /// <summary>
        /// 判断学校代码是否存在
        /// </summary>
        /// <returns></returns>
        public static ManageResultData<bool> CheckSchoolCode(string schoolCode)
        {
            ManageResultData<bool> result = new ManageResultData<bool>();
            try
            {
                // The code being checked is sent as plain ParamData and SchoolCode, without
                // passing through C2Manage.
                ManageRequestData<string> requestData = new ManageRequestData<string>()
                {
                    ParamData = schoolCode,
                    SchoolCode = schoolCode
                };

                result = GetApiResultData<bool, string>(requestData, "/config/CheckSchoolCode");
                return result;
            }
            catch (Exception ex)
            {
                return result;
            }
        }

        /// <summary>
        /// 判断学校日志文件是否存在
        /// </summary>
        /// <returns></returns>
        public static ManageResultData<object> GetIsHaveTheLogMd5(string log)
        {
            ManageResultData<object> result = new ManageResultData<object>();
            try
            {
                ManageRequestData<string> requestData = new ManageRequestData<string>();

                var logRecordParamModel = new LogRecordParamModel();
                logRecordParamModel.UserName = LoginUserInfo.userName;
                logRecordParamModel.SchoolCode = AppConfigData.schoolCode;
                // Only the MD5 of the log text is sent, not the text itself, along with the user
                // name, school code and session fingerprint.
                logRecordParamModel.LogInfoMd5 = SecurityHelper.GetStrMD5(log);
                logRecordParamModel.PCMd5 = SessionData.Get<string>("userPCInfoMD5");
                requestData.ParamData = FacadeSecurity.C2Manage(JsonConvert.SerializeObject(logRecordParamModel));
                result = GetApiResultData<object, string>(requestData, "/log/GetIsHaveLogMd5");
                return result;
            }
            catch (Exception ex)
            {
                return result;
            }
        }
        /// <summary>
        /// 发送用户信息
        /// </summary>
        /// <returns></returns>
        public static ManageResultData<object> SendMajorLogInfo(string log,int level,string logType)
        {
            ManageResultData<object> result = new ManageResultData<object>();
            try
            {
                ManageRequestData<string> requestData = new ManageRequestData<string>();

                var logMajorInfoParamModel = new LogMajorInfoParamModel();
                // Both the full log text and its MD5 are sent, with the given level and log type.
                // No school code, user or Finger is attached to this request.
                logMajorInfoParamModel.LogMd5 = SecurityHelper.GetStrMD5(log);
                logMajorInfoParamModel.LogInfo = log;
                logMajorInfoParamModel.Level = level;
                logMajorInfoParamModel.LogType = logType;
                requestData.ParamData = FacadeSecurity.C2Manage(JsonConvert.SerializeObject(logMajorInfoParamModel));
                result = GetApiResultData<object, string>(requestData, "/log/SaveMajorLogInfo");
                return result;
            }
            catch (Exception ex)
            {
                return result;
            }
        }
    }
}
