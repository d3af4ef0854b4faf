/*
 * Signs a user in to the OTS server and, on a "loginSuccess" reply, sets up the session. The
 * reply's identity is copied into the static LoginUserInfo, SessionData and StudentInfoEntity
 * stores. The login is reported to the management service and per-user configuration is pulled and
 * reloaded. Blacklist settings are then checked, message-service binding starts on a background
 * task, and local logs are uploaded. login serves typed credentials; clientCheckLogin serves the
 * "client" login type and also requires an arrangement matching the start parameters. Both report
 * refusal by rewriting reason and succeeded on the returned result rather than by throwing.
 * Per-user configuration is loaded before the blacklist check reads SessionConfigInfoData.
 */
using JaltaVio.OIM.SDK.Client;
using JaltaVio.OTSClient.AppData;
using static JaltaVio.OTSClient.Business.CameraPlayerCode.CameraAction;
using JaltaVio.OTSClient.Business.OIM;
using JaltaVio.OTSClient.Business.RunTime;
using JaltaVio.OTSClient.Business.StartRun;
using JaltaVio.OTSClient.Facade.OTSClientManageService;
using JaltaVio.OTSClient.Facade.OTSService;
using JaltaVio.OTSClient.Model.Api.ManageService.BaseModel;
using JaltaVio.OTSClient.Model.Api.OTSService;
using JaltaVio.OTSClient.Model.Api.OTSService.BaseModel;
using JaltaVio.OTSClient.Model.SQLite.appLogDB;
using JaltaVio.OTSClient.Utils;
using JaltaVio.OTSClient.Utils.Extend;
using JaltaVio.OTSClient.Utils.GlobalLog;
using JaltaVio.OTSClient.Utils.Json;
using JaltaVio.OTSClient.Utils.Net;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace JaltaVio.OTSClient.Business.OTSApi
{
    /// <summary>
    /// OTS用户管理接口调用逻辑处理
    /// </summary>
    public static class OTSAccessManagementBusiness
    {
        /// <summary>
        /// 登陆
        /// </summary>
        /// <param name="userInfo"></param>
        /// <returns></returns>
        public static OTSResultData<ResultOTSUserLogin> login(ParamsOTSUserLogin userInfo)
        {
            //define update invoke
            WriteGloablLogParam loadConfigSGlp = new WriteGloablLogParam("login");
            GlobalLogHelper.WriteGloablLog(loadConfigSGlp, NowGlobalLogState.Start, "登录");
            // userInfo is dereferenced here, so a null argument throws before any session state is
            // touched.
            GlobalLogHelper.WriteGloablLog(loadConfigSGlp, NowGlobalLogState.End, "userInfo:" + userInfo.name);
            // The typed name is stored first and stays in place if the login fails; on success it
            // is replaced by the name the server returns.
            LoginUserInfo.userName = userInfo.name;
            OTSResultData<ResultOTSUserLogin> re = new OTSResultData<ResultOTSUserLogin>();

            // 创建访问令牌
            CookiesHelper.CreateCookies();
            GlobalLogHelper.WriteGloablLog(loadConfigSGlp, NowGlobalLogState.End, "a1:CreateCookies()");

            // Whatever method the caller set is overwritten by the global login type, and this
            // value picks the branch below ("client" or not).
            userInfo.method = LoginTypeEntity.loginType.loginType;
            GlobalLogHelper.WriteGloablLog(loadConfigSGlp, NowGlobalLogState.End, "a2:" + userInfo.method.ToString());

            GlobalLogHelper.WriteGloablLog(loadConfigSGlp, NowGlobalLogState.End, "a3:开始登录ots");
            // 登录OTS服务器
            re = OTSAccessManagement.login(userInfo);
            GlobalLogHelper.WriteGloablLog(loadConfigSGlp, NowGlobalLogState.End, "a3:ots登录完成");
            //判断登录是否成功
            if (re.status != 0 && re.data != null && re.data.reason.Equals("loginSuccess"))
            {
                // 登录成功后的处理
                GlobalLogHelper.WriteGloablLog(loadConfigSGlp, NowGlobalLogState.End, "a3:ots登陆成功");
                // This block runs only when status is nonzero, data is present and reason is
                // exactly "loginSuccess"; otherwise the server reply is returned as is.
                LoginUserInfo.userName = re.data.name;
                LoginUserInfo.userFaceImageUrl = re.data.userFaceImageUrl;
                LoginUserInfo.userRealName = re.data.realName;

                //闯关模式下处理
                if (userInfo.method == "client")
                {
                    // In "client" mode the student summary is built from the login reply itself,
                    // with no second request to the server.
                    GlobalLogHelper.WriteGloablLog(loadConfigSGlp, NowGlobalLogState.End, "a3:" + userInfo.method);
                    LoginUserInfo.certificateCode = re.data.certificateCode;
                    LoginUserInfo.userId = re.data.id;
                    // testCount is written only when non-empty, so an earlier session value is
                    // left as is otherwise.
                    if (!re.data.testCount.IsNullOrEmpty())
                    {
                        SessionData.Set("testCount", re.data.testCount);
                    }
                    SessionData.Set("arrangementIds", re.data.arrangementIds);
                    SessionData.Set("resourcePackageId", re.data.resourcePackageId);

                    OTSResultData<ParamsStudentSimpleInformation> stuinfo = new OTSResultData<ParamsStudentSimpleInformation>();
                    stuinfo.data = new ParamsStudentSimpleInformation();
                    stuinfo.data.id = re.data.id;
                    stuinfo.data.realName = re.data.realName;
                    stuinfo.data.name = re.data.name;
                    stuinfo.data.certificateCode = re.data.certificateCode;
                    stuinfo.data.userFaceImageUrl = re.data.userFaceImageUrl;
                    // studentSimpleInfo holds JSON of a wrapper whose data field is itself a JSON
                    // string of the student fields, with status fixed at 1.
                    StudentInfoEntity.studentSimpleInfo = Json.ToJson(new OTSResultData<string>()
                    {
                        error = stuinfo.error,
                        status = 1,
                        data = Json.ToJson(stuinfo.data)
                    });
                }
                else
                {
                    // 非闯关模式下获取用户信息
                    StudentInfoEntity.studentSimpleInfo = OTSAccessManagement.GetStudentSimpleInformation(new ParamsStudentId() { studentId = re.data.id });


                    // checkType is stored only in this non-client branch.
                    SessionData.Set("checkType", re.data.checkType);
                }

                GlobalLogHelper.WriteGloablLog(loadConfigSGlp, NowGlobalLogState.End, "a3:开始准备设备信息");

                // Reports the user name and app version to the management service; the returned
                // code is used below to detect a login on another machine.
                ManageResultData<int> reclast = UploadLoginInformation(new LoginUserPCInfo()
                {
                    userName = LoginUserInfo.userName,
                    appVersion = AppConfigData.appVersion
                });
                List<int> ReDataList = new List<int>();
                // When the post went to all hosts, each host's code is collected, skipping entries
                // whose State is -1.
                if (reclast.isPostAllHost)
                {
                    ReDataList = reclast.ReDataList.Where(a => a.State != -1).Select(a => a.ReData).ToList();
                }

                if (re.data.succeeded)
                {
                    // Code 3 from the main reply or from any host marks the account as logged in
                    // elsewhere, for example ReDataList [1, 3]. The result becomes "otherIsLogin"
                    // with succeeded false, but the rest of the setup below still runs.
                    if (reclast.ReData == 3 || (ReDataList.Any() && ReDataList.Contains(3)))
                    {
                        re.data.reason = "otherIsLogin";
                        re.data.succeeded = false;
                    }
                }
                GlobalLogHelper.WriteGloablLog(loadConfigSGlp, NowGlobalLogState.End, "a3:开始获取单用户配置");
                //获取单用户配置
                GetSingleUserConfig(userInfo.name);
                GlobalLogHelper.WriteGloablLog(loadConfigSGlp, NowGlobalLogState.End, "a3:单用户配置完成");

                GlobalLogHelper.WriteGloablLog(loadConfigSGlp, NowGlobalLogState.End, "a3:是否黑名单用户");

                // 判断登入用户是否为黑名单
                if (!CheckUserIsBlack(ref re))
                {
                    // CheckUserIsBlack returned false, meaning the blacklist flag is not set, so
                    // reason and succeeded are as left above.
                    GlobalLogHelper.WriteGloablLog(loadConfigSGlp, NowGlobalLogState.End, "a3:不是黑名单用户");
                    LogHelper.WriteInfoLog("input userinfo login");
                    //绑定消息服务线程启动
                    Task.Factory.StartNew(delegate
                    {
                        // The binding runs on the thread pool, and login returns without waiting
                        // for it; any exception is only logged.
                        GlobalLogHelper.WriteGloablLog(loadConfigSGlp, NowGlobalLogState.End, "a3:线程内启动消息注册流程");
                        try
                        {
                            // Nothing is bound unless the message service is enabled in its
                            // configuration.
                            if (LoadOimConfig.isUseOim())
                            {
                                GlobalLogHelper.WriteGloablLog(loadConfigSGlp, NowGlobalLogState.End, "a3:使用消息服务开始绑定用户");
                                // The user is bound first, then the UM and SC filters for the same
                                // user name, in that order.
                                OimBusiness.BindUser(LoginUserInfo.userName, LoginUserInfo.userRealName);

                                GlobalLogHelper.WriteGloablLog(loadConfigSGlp, NowGlobalLogState.End, "a3:开始绑定个人消息");
                                OimBusiness.BindFilter(OimFilterType.UM, LoginUserInfo.userName);

                                GlobalLogHelper.WriteGloablLog(loadConfigSGlp, NowGlobalLogState.End, "a3:开始绑定系统命令");
                                OimBusiness.BindFilter(OimFilterType.SC, LoginUserInfo.userName);

                                GlobalLogHelper.WriteGloablLog(loadConfigSGlp, NowGlobalLogState.End, "a3:消息服务绑定都完成了");
                            }
                        }
                        catch (Exception ex)
                        {
                            GlobalLogHelper.WriteGloablLog(loadConfigSGlp, NowGlobalLogState.End, "a3:绑定消息服务发生错误", ex);
                        }
                    });
                    GlobalLogHelper.WriteGloablLog(loadConfigSGlp, NowGlobalLogState.End, "a4");
                }
                else
                {
                    // Reached whenever the blacklist flag is set, even when the block time has
                    // already passed; in that case reason and succeeded are left unchanged.
                    GlobalLogHelper.WriteGloablLog(loadConfigSGlp, NowGlobalLogState.End, "a4：黑名单用户登录");
                    LogHelper.WriteInfoLog("black user login");
                }

                //循环上传Log数据
                GlobalLogHelper.WriteGloablLog(loadConfigSGlp, NowGlobalLogState.End, "a4：提交本地错误日志");
                // UploadErrorLog starts its own task, so this returns at once.
                UploadErrorLog();
                GlobalLogHelper.WriteGloablLog(loadConfigSGlp, NowGlobalLogState.End, "a4：提交本地错误日志完成");
            }

            // Callers read data.succeeded and data.reason for the outcome; status alone does not
            // reflect the otherIsLogin or blacklist rewrites.
            return re;
        }


        /// <summary>
        /// 登录信息上传
        /// </summary>
        /// <returns></returns>
        public static ManageResultData<int> UploadLoginInformation(LoginUserPCInfo lupi)
        {
            return OTSGetConfigData.UploadLoginInfo(lupi, "/log/SaveLoginInfo", true);
        }

        /// <summary>
        /// 检查是否是黑名单用户
        /// </summary>
        private static bool CheckUserIsBlack(ref OTSResultData<ResultOTSUserLogin> re)
        {
            // The method returns the raw flag, not whether the block was applied.
            bool isBlack = false;
            try
            {
                isBlack = SessionConfigInfoData.Get<bool>("U_App_IsBlackUser", false);
                DateTime dtBlackTime = SessionConfigInfoData.Get<DateTime>("U_App_BlackTime", new DateTime(1970, 1, 1));
                // The block applies only while the stored time is later than
                // AppConfigData.globalDateTime. With the 1970 default, a flagged user is never
                // blocked but the method still returns true.
                if (isBlack && dtBlackTime > AppConfigData.globalDateTime)
                {
                    // This default message is used when no per-user message is configured.
                    String strShowMessage = SessionConfigInfoData.Get<String>("U_App_BlackUserShowMessage", "因为违纪已将你列入黑名单");
                    re.data.reason = strShowMessage;
                    re.data.succeeded = false;
                }
            }
            catch (Exception ex)
            {
                // On an exception, the value read so far is returned, which is false if reading
                // the flag itself failed.
                LogHelper.WriteErrorLog("CheckUserIsBlack", 8, ex);
            }
            return isBlack;
        }

        /// <summary>
        /// 获取单用户配置
        /// </summary>
        /// <param name="userName"></param>
        public static void GetSingleUserConfig(string userName)
        {
            // Each returned key and value is copied into SessionConfigInfoData, overwriting
            // existing keys.
            var dictSingleUserConfig = OTSGetConfigData.GetSingleUserConfigurationByUserName(userName);
            // A null or empty result skips the copy, but camera initialisation and the config
            // reload still run.
            if (dictSingleUserConfig != null && dictSingleUserConfig.Any())
            {
                foreach (var ci in dictSingleUserConfig)
                {
                    SessionConfigInfoData.Set(ci.Key, ci.Value);
                }
            }
            // The camera setup is invoked after the per-user values are stored and before the
            // reload.
            InitCamera.Invoke();

            // 重新加载配置，以实用此次用户更改过的配置项
            LoadData.ReLoadConfig();
        }


        /// <summary>
        /// 上传LOG数据
        /// </summary>
        public static void UploadErrorLog()
        {

            //define update invoke
            WriteGloablLogParam loadConfigSGlp = new WriteGloablLogParam("UploadErrorLog");
            // The whole upload runs on a background task; this method returns before anything is
            // read or sent.
            GlobalLogHelper.WriteGloablLog(loadConfigSGlp, NowGlobalLogState.Start, "记录摄像头信息");

            Task.Factory.StartNew(delegate
            {
                try
                {
                    // Local log rows are read into a table and mapped to ots_tab_log_loginfo
                    // records for the payload.
                    DataTable dtLog = LogHelper.ReadLog();
                    AllLogInfo alli = new AllLogInfo();
                    alli.LogInfo = dtLog.DataTableToList<ots_tab_log_loginfo>().ToList();
                    alli.LogUserInfo = new ots_tab_log_userInfo();
                    alli.LogUserInfo.schoolCode = AppConfigData.schoolCode;
                    alli.LogUserInfo.userName = LoginUserInfo.userName;
                    alli.LogUserInfo.userPCInfo = string.Join(",", RunTimeOS.pcInfo());
                    // One camera record is added for each entry in CheckList.uploadCameraInfoList,
                    // each tagged with the current user name and the session's userPCInfoMD5.
                    for (int ci = 0; ci < CheckList.uploadCameraInfoList.Count; ci++)
                    {
                        ots_tab_log_userCameraInfo uci = new ots_tab_log_userCameraInfo();
                        uci.CameraInfo = CheckList.uploadCameraInfoList[ci];
                        uci.userName = LoginUserInfo.userName;
                        uci.userPCInfoMD5 = SessionData.Get<string>("userPCInfoMD5");
                        alli.cameraInfo.Add(uci);
                    }
                    // Encryption data for the management service is loaded before the upload.
                    LoadData.LoadMangeEncryptionData();
                    var re = OTSGetConfigData.UploadLogInfo(alli, "/log/SaveAllLogData", alli.LogUserInfo.schoolCode);
                    // Local logs are deleted only when the server returns a positive count. Zero
                    // or a negative value keeps them for the next upload.
                    if (re.ReData > 0)
                    {
                        LogHelper.DeleteData();
                    }
                }
                catch (Exception ex)
                {
                    // On failure the local logs are not deleted, so they are sent again on a later
                    // call.
                    GlobalLogHelper.WriteGloablLog(loadConfigSGlp, NowGlobalLogState.Start, "记录摄像头信息失败", ex);
                    LogHelper.WriteErrorLog("UploadErrorLog", 8, ex);
                }
            });
        }


        /// <summary>
        /// 客户端检查连接
        /// </summary>
        /// <returns></returns>
        public static OTSResultData<ResultOTSUserLogin> clientCheckLogin()
        {
            OTSResultData<ResultOTSUserLogin> re = new OTSResultData<ResultOTSUserLogin>();
            // Only the "client" login type is handled. Any other type gets status 1 with reason
            // "登录模式不正确" and succeeded false.
            if (LoginTypeEntity.loginType.loginType == "client")
            {
                // No credentials are sent; the server checks the current client session.
                re = OTSAccessManagement.clientCheckLogin();

                if (re.status != 0 && re.data != null && re.data.reason.Equals("loginSuccess"))
                {
                    arrangementIdItme useArrangementId = null;
                    // An arrangement is chosen only if the reply lists some and the start
                    // parameters name one. The match is by equal arrangementId, and the first
                    // match wins.
                    if (re.data.arrangementIds != null && re.data.arrangementIds.Any() && !AppConfigData.ClientStartParm.arrangementId.IsNullOrEmpty())
                    {
                        useArrangementId = re.data.arrangementIds.FirstOrDefault(p => p.arrangementId == AppConfigData.ClientStartParm.arrangementId);
                    }
                    if (!re.data.testCount.IsNullOrEmpty())
                    {
                        SessionData.Set("testCount", re.data.testCount);
                    }
                    // User identity is stored even when no arrangement matches, before the check
                    // below rejects the login.
                    LoginUserInfo.userName = re.data.name;
                    LoginUserInfo.userFaceImageUrl = re.data.userFaceImageUrl;
                    LoginUserInfo.userRealName = re.data.realName;
                    LoginUserInfo.certificateCode = re.data.certificateCode;
                    LoginUserInfo.userId = re.data.id;

                    if (useArrangementId != null)
                    {
                        re.data.clientLoginArrangementId = useArrangementId.arrangementId;
                        // Unlike login, only the single matching arrangement is stored under
                        // arrangementIds.
                        SessionData.Set("arrangementIds", new List<arrangementIdItme> { useArrangementId });
                        SessionData.Set("resourcePackageId", re.data.resourcePackageId);

                        OTSResultData<ParamsStudentSimpleInformation> stuinfo = new OTSResultData<ParamsStudentSimpleInformation>();
                        stuinfo.data = new ParamsStudentSimpleInformation();
                        stuinfo.data.id = re.data.id;
                        stuinfo.data.realName = re.data.realName;
                        stuinfo.data.name = re.data.name;
                        stuinfo.data.certificateCode = re.data.certificateCode;
                        stuinfo.data.userFaceImageUrl = re.data.userFaceImageUrl;
                        StudentInfoEntity.studentSimpleInfo = Json.ToJson(new OTSResultData<string>()
                        {
                            error = stuinfo.error,
                            status = 1,
                            data = Json.ToJson(stuinfo.data)
                        });

                        LoginUserPCInfo lupi = new LoginUserPCInfo();
                        lupi.userName = re.data.name;
                        lupi.appVersion = AppConfigData.appVersion;

                        // Here the log upload starts before the login information is reported.
                        UploadErrorLog();

                        var reclast = UploadLoginInformation(lupi);
                        // Per-user config is loaded before the blacklist check below, as in login.
                        GetSingleUserConfig(LoginUserInfo.userName);

                        // 判断登入用户是否为黑名单
                        if (!CheckUserIsBlack(ref re))
                        {
                            // Same binding as in login, but without the try/catch or the progress
                            // logging.
                            Task.Factory.StartNew(delegate
                            {
                                //绑定消息服务
                                if (LoadOimConfig.isUseOim())
                                {
                                    OimBusiness.BindUser(LoginUserInfo.userName, LoginUserInfo.userRealName);
                                    OimBusiness.BindFilter(OimFilterType.UM, LoginUserInfo.userName);
                                    OimBusiness.BindFilter(OimFilterType.SC, LoginUserInfo.userName);
                                }
                            });
                            LogHelper.WriteInfoLog("pull up login");
                        }
                        else
                        {
                            LogHelper.WriteInfoLog("pull up black user login");
                        }
                    }
                    else
                    {
                        // A successful server login with no matching arrangement is turned into a
                        // failure with reason "noArrangements".
                        re.data.reason = "noArrangements";
                        re.data.succeeded = false;
                    }
                }
            }
            else
            {
                // A data object is always created here, so callers can read reason and succeeded
                // without a null check.
                re.status = 1;
                re.data = new ResultOTSUserLogin();
                re.data.reason = "登录模式不正确";
                re.data.succeeded = false;
            }
            return re;
        }

        /// <summary>
        /// 检验用户登录信息
        /// </summary>
        public static void CheckLoginState()
        {
            try
            {
                // Only the call's side effects matter here; its result is discarded, and any
                // exception is ignored.
                OTSConfig.UserFPSettings().IsNullOrEmpty();
            }
            catch
            {
            }
        }

    }
}
