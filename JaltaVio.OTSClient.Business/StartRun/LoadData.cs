/*
 * Runs the client's startup loading: it reads app settings, registers the two API maps, sets up
 * shared-memory regions, picks a client-manage server host, pulls the school's configuration and
 * keys from the manage service, and stores it all in AppData's static holders for the rest of the
 * client. LocalLoad chains the main steps in a fixed order because later steps read what earlier
 * ones store. LoadCheckListKeys fills SessionConfigInfoData, which LoadCameraData and the skip-log
 * setting then read. It also sets OTSApi.ApiHost, which SetClientLoginCookeis uses for its cookie
 * Uri. LoadAppConfig is the method here that sets schoolCode and fills the API maps, and a failed
 * LoadCheckListKeys rethrows, so a caller's load sequence stops there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace JaltaVio.OTSClient.Business.StartRun
{
    /// <summary>
    /// Static loader steps; none return data except SetClientLoginCookeis, each writes into AppData
    /// or other shared static state, so the order of calls decides what later steps can see.
    /// </summary>
    public class LoadData
    {
        public static void LoadEncryptionData()
        {
            //去除加解密
        }

        /// <summary>
        /// Builds two key strings in the RSAKeyValue XML layout and stores them on
        /// AppData.Encryption.ManageKeys, ahead of any manage-service call that needs them.
        /// </summary>
        public static void LoadMangeEncryptionData()
        {
            JaltaVio.OTSClient.Utils.GlobalLog.WriteGloablLogParam writeGloablLogParam = new Utils.GlobalLog.WriteGloablLogParam("LoadMangeEncryptionData()");
            Utils.GlobalLog.GlobalLogHelper.WriteGloablLog(writeGloablLogParam, Utils.GlobalLog.NowGlobalLogState.开始, "LoadMangeEncryptionData开始加载");
            //写死公钥秘钥
            var sb = new StringBuilder();
            // Elements are appended in the layout's order, so the text stays valid XML of the form
            // <RSAKeyValue>…</RSAKeyValue>.
            sb.Append("<RSAKeyValue>");
            sb.Append("<Modulus>gch8hrOj3rWQk9oKE7Fp3vcHPgeLJ0XH8Je+o8aBZK0p4YOLsMiwhFCDoNPqloqy4CGKLv91HW1itfIJj2ORz0Owppw33norsAw/0aKVNrj9ETi832163iblXbYslhY9pKDkC/URZiGYA6vVLHOcWhxvDD8XpqHgzz73+XxADu8=</Modulus>");
            sb.Append("<Exponent>AQAB</Exponent>");
            sb.Append("<P>z2PrQFKcpegshMwt7O7bQJJM3flIpvDTqdHrLn3s1hB9oJk1NZJ/RhlJk7UjqtPZUR4q0VsW1fCyvqn0TKkKvw==</P>");
            sb.Append("<Q>oDPj2ocrwbmjAsAhkxM2dQ7lut/4IshL3b6T1Jns3rldJ9z/aCoHux/oTCTuch5DDzcZVlpGDIckW0ZXyyD30Q==</Q>");
            sb.Append("<DP>ULAVZU8+9yWfvIMcEyTTVQoWsf49EAZ+s4GiuNHxhU+hMQyqsQ8wSXupLri5Ccumr3LHQfDor5AYWyoQjIrwTQ==</DP>");
            sb.Append("<DQ>Bij4ofaAoDpbIkfxAo7CkU25V641BGFfSW+Cj7I7gXTvOBEvYPn8wh0/+W2SHaE8QuGDf+aIuwKXS0sxJQZngQ==</DQ>");
            sb.Append("<InverseQ>cSM5BoyhE2ovIlxqiL4FOHMuV0t4/kdHlRHIu+rnuAsTgtlHRJcihEXfIeDm/c0xLgYTNwLaN+w0NAfGQFitRw==</InverseQ>");
            sb.Append("<D>SPLM89XjZRo/Eqv7AAi3zoihfH82+zMg6B4THPFF57XhlY2gJhUYCrdK1UpoUIfTdWHEzxft10WVt1k9gGhiGwR9lhx0Kwnuj9FnKN2QQby6lc7fXVsEWsYqKScVn7FTKQBK9UB0Rxpl0ZzLHonaFOs2vp5OM8+wC9KclxyhseE=</D>");
            sb.Append("</RSAKeyValue>");
            // The full element set, including the private parts, goes into S2C_C_PrivateKey.
            JaltaVio.OTSClient.AppData.Encryption.ManageKeys.S2C_C_PrivateKey = sb.ToString();
            // The second string repeats the first one's Modulus and Exponent without the private
            // elements, so it is the public half of the same key pair.
            var sb2 = new StringBuilder();
            sb2.Append("<RSAKeyValue>");
            sb2.Append("<Modulus>gch8hrOj3rWQk9oKE7Fp3vcHPgeLJ0XH8Je+o8aBZK0p4YOLsMiwhFCDoNPqloqy4CGKLv91HW1itfIJj2ORz0Owppw33norsAw/0aKVNrj9ETi832163iblXbYslhY9pKDkC/URZiGYA6vVLHOcWhxvDD8XpqHgzz73+XxADu8=</Modulus>");
            sb2.Append("<Exponent>AQAB</Exponent>");
            sb2.Append("</RSAKeyValue>");
            JaltaVio.OTSClient.AppData.Encryption.ManageKeys.S2C_S_PublicKey = sb2.ToString();
            // The end entry carries only the public-key builder as a logged parameter; the
            // private-key string is not passed to the log.
            Utils.GlobalLog.GlobalLogHelper.WriteGloablLog(writeGloablLogParam, Utils.GlobalLog.NowGlobalLogState.运行结束, "LoadMangeEncryptionData运行结束", null, new Utils.GlobalLog.GlobalLogParamModel("managePublicKey", sb2));
        }

        /// <summary>
        /// Registers every named endpoint the client can call, in two maps: OTSApi for the exam
        /// service and OTSClientManageAPI for the client-manage service. Only the start is logged.
        /// </summary>
        public static void LoadOTSAPi()
        {
            Utils.GlobalLog.GlobalLogHelper.WriteGloablLog(new Utils.GlobalLog.WriteGloablLogParam("LoadOTSAPi()"), Utils.GlobalLog.NowGlobalLogState.开始, "LoadOTSAPi开始加载");

            // Entries are appended with no check for an existing code here, so running this twice
            // lists each code twice. code is the name callers look up, API the relative path;
            // isCipher differs per entry, and leaving it out of an initializer gives the bool
            // default false.
            AppData.ApiMap.OTSApi.APIs.Add(new Model.App.AppModel.ApiItem { code = "Login", API = "/auth/ots", APIInfo = "登录",isCipher=false });
            AppData.ApiMap.OTSApi.APIs.Add(new Model.App.AppModel.ApiItem { code = "CheckCode", API = "/checkCode", APIInfo = "获取验证码", isCipher = false });
            AppData.ApiMap.OTSApi.APIs.Add(new Model.App.AppModel.ApiItem { code = "ClientCheckLogin", API = "/app/ots/Public/clientCheckLogin", APIInfo = "客户端登录", isCipher = false });
            AppData.ApiMap.OTSApi.APIs.Add(new Model.App.AppModel.ApiItem { code = "UserFPSettings", API = "/app/ots/Public/UserFPSettings", APIInfo = "权限接口", isCipher = false });
            AppData.ApiMap.OTSApi.APIs.Add(new Model.App.AppModel.ApiItem { code = "QueryActivityTypeListByStudentIdAndCourseCode", API = "/app/ots/TestActivity/QueryActivityTypeListByStudentIdAndCourseCodeByClient", APIInfo = "获取菜单栏", isCipher = true });
            AppData.ApiMap.OTSApi.APIs.Add(new Model.App.AppModel.ApiItem { code = "QueryStudentArrangementListByTypeIdAndCoursecode", API = "/app/ots/TestActivity/QueryStudentArrangementListByTypeIdAndCoursecodeByClient", APIInfo = "获取活动列表", isCipher = true });
            AppData.ApiMap.OTSApi.APIs.Add(new Model.App.AppModel.ApiItem { code = "StartAnswerPaper", API = "/app/ots/TestActivity/StartAnswerPaperByClient", APIInfo = "开始考试（普通考试）", isCipher = true });
            AppData.ApiMap.OTSApi.APIs.Add(new Model.App.AppModel.ApiItem { code = "StartAnswerPaperWithPhoto", API = "/app/ots/TestActivity/StartAnswerPaperWithPhotoByClient", APIInfo = "开始考试接口（人脸识别）", isCipher = true });
            AppData.ApiMap.OTSApi.APIs.Add(new Model.App.AppModel.ApiItem { code = "FaceCompare", API = "/app/ots/Public/faceCompareByClient", APIInfo = "人脸对比", isCipher = true });
            AppData.ApiMap.OTSApi.APIs.Add(new Model.App.AppModel.ApiItem { code = "ResetAnswerPaperStartTime", API = "/app/ots/Public/ResetAnswerPaperStartTimeByClient", APIInfo = "重置作答时间", isCipher = true });
            AppData.ApiMap.OTSApi.APIs.Add(new Model.App.AppModel.ApiItem { code = "TempSaveAnswerPaper", API = "/app/ots/TestActivity/TempSaveAnswerPaperByClient", APIInfo = "临时保存接口", isCipher = true });
            AppData.ApiMap.OTSApi.APIs.Add(new Model.App.AppModel.ApiItem { code = "SubmitAnswerPaper", API = "/app/ots/TestActivity/SubmitAnswerPaperByClient", APIInfo = "提交试卷接口", isCipher = true });
            AppData.ApiMap.OTSApi.APIs.Add(new Model.App.AppModel.ApiItem { code = "QueryAnswerPaperDetails", API = "/app/ots/TestActivity/QueryAnswerPaperDetailsByClient", APIInfo = "查看作答记录", isCipher = true });
            AppData.ApiMap.OTSApi.APIs.Add(new Model.App.AppModel.ApiItem { code = "QueryArrangementStatisticsStudentList", API = "/app/ots/TestActivity/QueryArrangementStatisticsStudentListByClient", APIInfo = "查看作答记录列表", isCipher = true });
            AppData.ApiMap.OTSApi.APIs.Add(new Model.App.AppModel.ApiItem { code = "QueryCorrectionTypeByCondition", API = "/app/ots/Correction/queryCorrectionTypeByConditionByClient", APIInfo = "纠错接口（查看作答记录页面内调用）", isCipher = true });
            AppData.ApiMap.OTSApi.APIs.Add(new Model.App.AppModel.ApiItem { code = "CreateCorrection", API = "/app/ots/Correction/CreateCorrectionByClient", APIInfo = "提交纠错信息", isCipher = true });
            AppData.ApiMap.OTSApi.APIs.Add(new Model.App.AppModel.ApiItem { code = "ActivityArrangementQualificationTest", API = "/app/ots/TestActivity/activityArrangementQualificationTestByClient", APIInfo = "获取考试活动是否可以考试", isCipher = true });
            AppData.ApiMap.OTSApi.APIs.Add(new Model.App.AppModel.ApiItem { code = "GetStudentSimpleInformation", API = "/app/ots/Public/getStudentSimpleInformation", APIInfo = "获取学生基本信息", isCipher = true });
            AppData.ApiMap.OTSApi.APIs.Add(new Model.App.AppModel.ApiItem { code = "UploadImage", API = "/app/ots/Public/UploadImageByClient", APIInfo = "上传图片", isCipher = false });
            AppData.ApiMap.OTSApi.APIs.Add(new Model.App.AppModel.ApiItem { code = "FaceCorpuscleByClient", API = "/app/ots/Public/faceCorpuscleByClient", APIInfo = "活体检测提交", isCipher = true });
            AppData.ApiMap.OTSApi.APIs.Add(new Model.App.AppModel.ApiItem { code = "GetCorpuscleCodeByClient", API = "/app/ots/Public/getCorpuscleCodeByClient", APIInfo = "获取活体检测验证码", isCipher = true });
            AppData.ApiMap.OTSApi.APIs.Add(new Model.App.AppModel.ApiItem { code = "GetPaymentQr", API = "/app/ots/Payment/GetPaymentQr", APIInfo = "获取订单的支付二维码开始支付", isCipher = false });
            AppData.ApiMap.OTSApi.APIs.Add(new Model.App.AppModel.ApiItem { code = "GetPaymentResult", API = "/app/ots/Payment/GetPaymentResult", APIInfo = "获取订单状态", isCipher = false });
            AppData.ApiMap.OTSApi.APIs.Add(new Model.App.AppModel.ApiItem { code = "GetPaymentBill", API = "/app/ots/Payment/GetPaymentBill", APIInfo = "开始支付", isCipher = false });
            AppData.ApiMap.OTSApi.APIs.Add(new Model.App.AppModel.ApiItem { code = "IsExistPaymentTestActivity", API = "/app/ots/Payment/IsExistPaymentTestActivity", APIInfo = "单考试活动是否支付成功检查", isCipher = false });
            AppData.ApiMap.OTSApi.APIs.Add(new Model.App.AppModel.ApiItem { code = "QueryStudentPaymentTestActivityByConditions", API = "/app/ots/Payment/QueryStudentPaymentTestActivityByConditions", APIInfo = "待支付考试列表", isCipher = false });
            AppData.ApiMap.OTSApi.APIs.Add(new Model.App.AppModel.ApiItem { code = "QueryStudentPaymentBillByConditions", API = "/app/ots/Payment/QueryStudentPaymentBillByConditions", APIInfo = "缴费记录", isCipher = false });
            AppData.ApiMap.OTSApi.APIs.Add(new Model.App.AppModel.ApiItem { code = "GetFaceCorpuscleFileByClient", API = "/app/ots/Public/getFaceCorpuscleFileByClient", APIInfo = "活体检测上传地址获取", isCipher = true });
            AppData.ApiMap.OTSApi.APIs.Add(new Model.App.AppModel.ApiItem { code = "OeeCheckUserStatus", API = "/app/ots/Public/checkUserStatus", APIInfo = "鹰眼在线状态", isCipher = false });
            AppData.ApiMap.OTSApi.APIs.Add(new Model.App.AppModel.ApiItem { code = "GetFaceCompareFileByClient", API = "/app/ots/Public/getFaceCompareFileByClient", APIInfo = "随机抓拍开始考试照片上传", isCipher = true });
			AppData.ApiMap.OTSApi.APIs.Add(new Model.App.AppModel.ApiItem { code = "GetStudentCommitmentSignatureQRCode", API = "/app/ots/TestActivity/GetStudentCommitmentSignatureQRCode", APIInfo = "获取学生承诺书签名二维码", isCipher = false });
            AppData.ApiMap.OTSApi.APIs.Add(new Model.App.AppModel.ApiItem { code = "SaveStudentCommitmentSignature", API = "/app/ots/TestActivity/SaveStudentCommitmentSignature", APIInfo = "保存学生承诺书签名", isCipher = false });
            AppData.ApiMap.OTSApi.APIs.Add(new Model.App.AppModel.ApiItem { code = "CheckStudentCommitmentSignature", API = "/app/ots/TestActivity/CheckStudentCommitmentSignature", APIInfo = "校验学生承诺书签名", isCipher = false });
            AppData.ApiMap.OTSApi.APIs.Add(new Model.App.AppModel.ApiItem { code = "SaveSrContent", API = "/app/ots/TestActivity/SaveSrContent", APIInfo = "上传音频", isCipher = false });
            AppData.ApiMap.OTSApi.APIs.Add(new Model.App.AppModel.ApiItem { code = "ValidateVideoAndAudioTimes", API = "/app/ots/TestActivity/ValidateVideoAndAudioTimes", APIInfo = "获取当前播放次数", isCipher = false });
			


            // Manage entries go through AddApi rather than a direct list Add, and each code equals
            // its path, so lookups use the path string itself. The first thirteen set isReLoad
            // true and the last eight false.
            AppData.ApiMap.OTSClientManageAPI.AddApi(new Model.App.AppModel.ApiItem { code = "/VersionApi/GetUpdatePathV2", API = "/VersionApi/GetUpdatePathV2", APIInfo = "获取V2得更新接口数据", isReLoad = true });
            AppData.ApiMap.OTSClientManageAPI.AddApi(new Model.App.AppModel.ApiItem { code = "/VersionApi/UpdateCountUp", API = "/VersionApi/UpdateCountUp", APIInfo = "更新数字加一", isReLoad = true });
            AppData.ApiMap.OTSClientManageAPI.AddApi(new Model.App.AppModel.ApiItem { code = "/VersionApi/GetSchoolVerInfo", API = "/VersionApi/GetSchoolVerInfo", APIInfo = "获取当前学校程序版本", isReLoad = true });
            AppData.ApiMap.OTSClientManageAPI.AddApi(new Model.App.AppModel.ApiItem { code = "/log/SaveAllLogData", API = "/log/SaveAllLogData", APIInfo = "启动软件时上传的本地log接口", isReLoad = true });
            AppData.ApiMap.OTSClientManageAPI.AddApi(new Model.App.AppModel.ApiItem { code = "/config/GetServerTimeStamp", API = "/config/GetServerTimeStamp", APIInfo = "获取服务的时间戳随时更新时间", isReLoad = true });
            AppData.ApiMap.OTSClientManageAPI.AddApi(new Model.App.AppModel.ApiItem { code = "/config/GetConfigData", API = "/config/GetConfigData", APIInfo = "获取租户的配置数据加载", isReLoad = true });
            AppData.ApiMap.OTSClientManageAPI.AddApi(new Model.App.AppModel.ApiItem { code = "/config/GetUnifiedVersionDataList", API = "/config/GetUnifiedVersionDataList", APIInfo = "获取统一版本租户列表", isReLoad = true });
            AppData.ApiMap.OTSClientManageAPI.AddApi(new Model.App.AppModel.ApiItem { code = "/config/CheckSchoolCode", API = "/config/CheckSchoolCode", APIInfo = "检查租户code", isReLoad = true });
            AppData.ApiMap.OTSClientManageAPI.AddApi(new Model.App.AppModel.ApiItem { code = "/config/GetServerHostListJson", API = "/config/GetServerHostListJson", APIInfo = "获取程序所用的host列表", isReLoad = true });
            AppData.ApiMap.OTSClientManageAPI.AddApi(new Model.App.AppModel.ApiItem { code = "/log/GetIsHaveLogMd5", API = "/log/GetIsHaveLogMd5", APIInfo = "验证缓存是否存在logmd5", isReLoad = true });
            AppData.ApiMap.OTSClientManageAPI.AddApi(new Model.App.AppModel.ApiItem { code = "/log/SaveMajorLogInfo", API = "/log/SaveMajorLogInfo", APIInfo = "保存日志主体", isReLoad = true });
            AppData.ApiMap.OTSClientManageAPI.AddApi(new Model.App.AppModel.ApiItem { code = "/OperationClient/GetOperationClientConfigData", API = "/OperationClient/GetOperationClientConfigData", APIInfo = "获取强制重启配置", isReLoad = true });
            AppData.ApiMap.OTSClientManageAPI.AddApi(new Model.App.AppModel.ApiItem { code = "/log/SaveLoginInfo", API = "/log/SaveLoginInfo", APIInfo = "保存登录数据", isReLoad = true });
            AppData.ApiMap.OTSClientManageAPI.AddApi(new Model.App.AppModel.ApiItem { code = "/FaceCheck/CreateCheckData", API = "/FaceCheck/CreateCheckData", APIInfo = "人脸登录", isReLoad = false });
            AppData.ApiMap.OTSClientManageAPI.AddApi(new Model.App.AppModel.ApiItem { code = "/FaceCheck/GetCheckData", API = "/FaceCheck/GetCheckData", APIInfo = "人脸登录", isReLoad = false });
            AppData.ApiMap.OTSClientManageAPI.AddApi(new Model.App.AppModel.ApiItem { code = "/SingleLogin/Imlive", API = "/SingleLogin/Imlive", APIInfo = "单点登录报告服务器自己是否存活", isReLoad = false });
            AppData.ApiMap.OTSClientManageAPI.AddApi(new Model.App.AppModel.ApiItem { code = "/config/SetUpdateCount", API = "/config/SetUpdateCount", APIInfo = "老本版本更新数量", isReLoad = false });
            AppData.ApiMap.OTSClientManageAPI.AddApi(new Model.App.AppModel.ApiItem { code = "/config/GetUpdatePath", API = "/config/GetUpdatePath", APIInfo = "老本版本获取版本更新", isReLoad = false });
            AppData.ApiMap.OTSClientManageAPI.AddApi(new Model.App.AppModel.ApiItem { code = "/config/GetSingleUserConfigurationByUserName", API = "/config/GetSingleUserConfigurationByUserName", APIInfo = "单用户配置调整", isReLoad = false });
            AppData.ApiMap.OTSClientManageAPI.AddApi(new Model.App.AppModel.ApiItem { code = "/UploadFileToOTS/CreateID", API = "/UploadFileToOTS/CreateID", APIInfo = "拍照上传创建上传id", isReLoad = false });
            AppData.ApiMap.OTSClientManageAPI.AddApi(new Model.App.AppModel.ApiItem { code = "/UploadFileToOTS/GetFileUrl", API = "/UploadFileToOTS/GetFileUrl", APIInfo = "获取拍照上传图片路径", isReLoad = false });
        }

        /// <summary>
        /// Records process identity and machine identity: publishes this process's id through a
        /// shared memory file and stores the application folder and a hardware-based hash in
        /// session data.
        /// </summary>
        public static void LoadAppConfigData()
        {
            JaltaVio.OTSClient.Utils.GlobalLog.WriteGloablLogParam writeGloablLogParam = new Utils.GlobalLog.WriteGloablLogParam("LoadAppConfigData()");
            Utils.GlobalLog.GlobalLogHelper.WriteGloablLog(writeGloablLogParam, Utils.GlobalLog.NowGlobalLogState.开始, "LoadAppConfigData开始加载");

            // The pid is kept in AppConfigData and also copied into the model below, so both hold
            // the same value.
            AppData.AppConfigData.pId = Business.ComputerInfo.MachineInfo.GetMyProcessId();
            // The named memory file has to be initialized before WriteMemoryFiles uses the same
            // name "Ots_ClientInfoData" in the next steps.
            Utils.MemoryMappedFilesHelper.initMemoryFile("Ots_ClientInfoData", "DefaultGroup");
            Model.App.AppModel.OtsClientAppInfoModel tempOtsClientAppInfoModel = new Model.App.AppModel.OtsClientAppInfoModel();
            tempOtsClientAppInfoModel.pid = AppData.AppConfigData.pId;
            // Only pid is set on the model, so the JSON written holds this process id plus
            // whatever defaults the model's other members have.
            Utils.MemoryMappedFilesHelper.WriteMemoryFiles("Ots_ClientInfoData", Utils.Json.Json.ToJson(tempOtsClientAppInfoModel));

            // ApplicationBase is the folder the app domain was started from, not the current
            // working directory.
            AppData.AppConfigData.appDir = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
            //本机标识（单点登录、日志与照片上传都带着它）：本机硬件信息按上传日志时的连法取 MD5
            AppData.SessionData.Set("userPCInfoMD5", Utils.SecurityHelper.GetStrMD5(string.Join(",", RunTime.RunTimeOS.pcInfo())));
            Utils.GlobalLog.GlobalLogHelper.WriteGloablLog(writeGloablLogParam, Utils.GlobalLog.NowGlobalLogState.运行结束, "LoadAppConfigData运行结束");
        }

        /// <summary>
        /// Reads the App.config settings into AppConfigData, wires the log delegates, and then
        /// registers the API maps; call it once, since the last step appends endpoints again.
        /// </summary>
        public static void LoadAppConfig()
        {
            //日志的发送与用户信息由业务层提供
            Utils.Log.LogData.SendLogHandler = OTSApi.OTSLogBusiness.SendLog;
            Utils.Log.LogData.GetUserInfoHandler = OTSApi.OTSLogBusiness.GetUserInfo;
            // SchoolCode has no default, unlike the hosts below; it later feeds host selection and
            // the config request in LocalLoad.
            AppData.AppConfigData.schoolCode = Utils.AppHelper.GetAppSettingsValue("SchoolCode");
            AppData.AppConfigData.updateHost = Utils.AppHelper.GetAppSettingsValue("UpdateHost","http://otsclient.example/");
            AppData.AppConfigData.setupHost = Utils.AppHelper.GetAppSettingsValue("SetUpHost", "http://otsclient.example/");
            // AppCode has the form markName_appCode, defaulting to "N_OTSClient".
            string appCodetmep = Utils.AppHelper.GetAppSettingsValue("AppCode", "N_OTSClient");
            if (!string.IsNullOrEmpty(appCodetmep))
            {
                try
                {
                    // "N_OTSClient" splits to ["N","OTSClient"], giving appCode "OTSClient" and
                    // markName "N". A value with no underscore makes appCode[1] throw, which the
                    // empty catch swallows, leaving both fields as they were. Extra parts after a
                    // second underscore are ignored.
                    string[] appCode =appCodetmep.Split('_');
                    AppData.AppConfigData.appCode = appCode[1];
                    AppData.AppConfigData.markName = appCode[0];
                }
                catch { }
            }
            // An empty IsUpdate setting means updates stay on; any other value goes through
            // ToBool.
            string isUpdate = Utils.AppHelper.GetAppSettingsValue("IsUpdate");
            if (Utils.Extend.Ext.IsEmpty(isUpdate))
            {
                AppData.AppConfigData.IsUpdate = true;
            }
            else
            {
                AppData.AppConfigData.IsUpdate = Utils.Extend.Ext.ToBool(isUpdate);
            }
            // The API maps are filled last, after the settings they sit alongside.
            LoadOTSAPi();
        }

        /// <summary>
        /// Asks the manage service for the update location and stores it in updateServerUrl; a
        /// failure in the call is not caught here.
        /// </summary>
        public static void LoadUpdateUrl()
        {

            Utils.GlobalLog.WriteGloablLogParam writeGloablLogParam = new Utils.GlobalLog.WriteGloablLogParam("LoadUpdateUrl()");
            Utils.GlobalLog.GlobalLogHelper.WriteGloablLog(writeGloablLogParam, Utils.GlobalLog.NowGlobalLogState.开始, "LoadUpdateUrl开始加载");

            AppData.AppConfigData.updateServerUrl = Facade.OTSClientManageService.OTSGetConfigData.GetUpdatePath();
            Utils.GlobalLog.GlobalLogHelper.WriteGloablLog(writeGloablLogParam, Utils.GlobalLog.NowGlobalLogState.运行结束, "LoadUpdateUrl运行结束");
        }

        /// <summary>
        /// Takes the time from the manage service rather than the local clock.
        /// </summary>
        public static void LoadDateTimeService()
        {

            Utils.GlobalLog.WriteGloablLogParam writeGloablLogParam = new Utils.GlobalLog.WriteGloablLogParam("LoadDateTimeService()");
            Utils.GlobalLog.GlobalLogHelper.WriteGloablLog(writeGloablLogParam, Utils.GlobalLog.NowGlobalLogState.开始, "LoadDateTimeService开始加载");

            AppData.AppConfigData.globalDateTime = Facade.OTSClientManageService.OTSGetConfigData.GetDateTime();
            // programStartTime is set to that same fetched value, so it marks startup in server
            // time.
            AppData.AppConfigData.programStartTime = AppData.AppConfigData.globalDateTime;
            Utils.GlobalLog.GlobalLogHelper.WriteGloablLog(writeGloablLogParam, Utils.GlobalLog.NowGlobalLogState.运行结束, "LoadDateTimeService运行结束");
        }

        /// <summary>
        /// Builds the schema scripts for the two local SQLite databases and hands them to their
        /// configs, which run or keep them as their own code decides.
        /// </summary>
        public static void LoadCreateAppDBScriptData()
        {
            Utils.GlobalLog.WriteGloablLogParam writeGloablLogParam = new Utils.GlobalLog.WriteGloablLogParam("LoadCreateAppDBScriptData()");
            Utils.GlobalLog.GlobalLogHelper.WriteGloablLog(writeGloablLogParam, Utils.GlobalLog.NowGlobalLogState.开始, "LoadCreateAppDBScriptData开始加载");

            StringBuilder appDBScript = new StringBuilder();
            // Every statement uses CREATE TABLE IF NOT EXISTS and ends with a semicolon, so
            // several statements share one string and rerunning it against an existing database
            // leaves present tables untouched.
            appDBScript.Append("CREATE TABLE IF NOT EXISTS checkInfo ( UserName varchar(20), OccerTime varchar(20),Reason nvarchar(100),FirstCheckPass integer,IsFirstCheck integer,AlreadCheck integer);");
            appDBScript.Append("CREATE TABLE IF NOT EXISTS cominfo(Id integer,Content nvarchar(100));");
            appDBScript.Append("CREATE TABLE IF NOT EXISTS vircam(Id integer, Content nvarchar(100));");
            StringBuilder appUserDBScript = new StringBuilder();
            appUserDBScript.Append("CREATE TABLE IF NOT EXISTS test(id integer, name varchar(20), sex varchar(2));");         
            // The app database and the per-user database get separate scripts; AppUserDBConfig
            // only gets the test table.
            JaltaVio.OTSClient.Business.LocalDB.SqliteDBConfig.AppDBConfig.DBScript = appDBScript.ToString();
            JaltaVio.OTSClient.Business.LocalDB.SqliteDBConfig.AppUserDBConfig.DBScript = appUserDBScript.ToString();

            Utils.GlobalLog.GlobalLogHelper.WriteGloablLog(writeGloablLogParam, Utils.GlobalLog.NowGlobalLogState.运行结束, "LoadCreateAppDBScriptData运行结束");
        }

        public static void LoadCreateRunningCheckScriptData()
        { 
            
        }

        /// <summary>
        /// Creates five named memory-mapped regions in the "DefaultGroup" group; anything that
        /// opens them must use exactly these names.
        /// </summary>
        public static void LoadMemoryFile()
        {          
            Utils.MemoryMappedFilesHelper.initMemoryFile("OTS_FaceDetectConfig", "DefaultGroup");
            Utils.MemoryMappedFilesHelper.initMemoryFile("OTS_CameraFrame", "DefaultGroup");
            Utils.MemoryMappedFilesHelper.initMemoryFile("OTS_CameraFrameBitmap", "DefaultGroup");
            Utils.MemoryMappedFilesHelper.initMemoryFile("OTS_FaceDetectData", "DefaultGroup");
            Utils.MemoryMappedFilesHelper.initMemoryFile("OTS_ProcessData", "DefaultGroup");
        }

        public static void LoadImeData()
        {
            Utils.GlobalLog.WriteGloablLogParam writeGloablLogParam = new Utils.GlobalLog.WriteGloablLogParam("LoadImeData()");
            Utils.GlobalLog.GlobalLogHelper.WriteGloablLog(writeGloablLogParam, Utils.GlobalLog.NowGlobalLogState.开始, "LoadImeData开始加载");

            Utils.GlobalLog.GlobalLogHelper.WriteGloablLog(writeGloablLogParam, Utils.GlobalLog.NowGlobalLogState.运行结束, "LoadImeData运行结束");
        }

        /// <summary>
        /// Reads the three camera sizes from session config as "width,height" strings and stores
        /// them on AppData.CameraPlayer; ReLoadConfig reruns it after config changes.
        /// </summary>
        public static void LoadCameraData()
        {
            Utils.GlobalLog.WriteGloablLogParam writeGloablLogParam = new Utils.GlobalLog.WriteGloablLogParam("LoadCameraData()");
            Utils.GlobalLog.GlobalLogHelper.WriteGloablLog(writeGloablLogParam, Utils.GlobalLog.NowGlobalLogState.开始, "LoadCameraData开始加载");

            // The "carame_" key prefix is used as it stands; server config keys must match it
            // exactly for these values to be found, otherwise the defaults apply.
            string frameSize = AppData.SessionConfigInfoData.Get<string>("carame_frameSize", "320,240");
            string videoSize = AppData.SessionConfigInfoData.Get<string>("carame_videoSize", "180, 240");
            string takePhotoSize = AppData.SessionConfigInfoData.Get<string>("carame_takePhotoSize", "320, 240");
            // A value such as "640,480" splits into ["640","480"] and gives Size(640, 480). A
            // value without a comma makes index [1] throw and lands in the catch below.
            try
            {
                string[] frameSizeArry = frameSize.Split(',');
                string[] videoSizeArry = videoSize.Split(',');
                string[] takePhotoSizeArry = takePhotoSize.Split(',');

                AppData.CameraPlayer.cameraSize = new System.Drawing.Size(Utils.Extend.Ext.ToInt(frameSizeArry[0]), Utils.Extend.Ext.ToInt(frameSizeArry[1]));
                AppData.CameraPlayer.videoSize = new System.Drawing.Size(Utils.Extend.Ext.ToInt(videoSizeArry[0]), Utils.Extend.Ext.ToInt(videoSizeArry[1]));
                AppData.CameraPlayer.takePhotoSize = new System.Drawing.Size(Utils.Extend.Ext.ToInt(takePhotoSizeArry[0]), Utils.Extend.Ext.ToInt(takePhotoSizeArry[1]));
            }
            catch
            {
                // The catch resets all three sizes to the defaults, even if only one of the
                // strings was malformed.
                AppData.CameraPlayer.cameraSize = new System.Drawing.Size(320, 240);
                AppData.CameraPlayer.videoSize = new System.Drawing.Size(180, 240);
                AppData.CameraPlayer.takePhotoSize = new System.Drawing.Size(320, 240);
            }


            Utils.GlobalLog.GlobalLogHelper.WriteGloablLog(writeGloablLogParam, Utils.GlobalLog.NowGlobalLogState.运行结束, "LoadCameraData运行结束");
        }

        /// <summary>
        /// Fetches the school's configuration from the manage service and spreads it over AppData:
        /// login settings, school info, process and camera check lists, exam-service keys, API
        /// hosts, pre-exam notes and free-form config pairs. Any failure is logged and rethrown to
        /// the caller.
        /// </summary>
        public static void LoadCheckListKeys(string schoolCode)
        {
            JaltaVio.OTSClient.Utils.GlobalLog.WriteGloablLogParam writeGloablLogParam = new Utils.GlobalLog.WriteGloablLogParam("LoadCheckListKeys()");
            Utils.GlobalLog.GlobalLogHelper.WriteGloablLog(writeGloablLogParam, Utils.GlobalLog.NowGlobalLogState.开始, "LoadCheckListKeys开始加载");

            try
            {
                Model.Api.ManageService.BaseModel.ManageResultData<Model.App.AppModel.ConfigModel> returnData = Facade.OTSClientManageService.OTSGetConfigData.GetConfigModelData(schoolCode);
                // State 1 is the only value treated as success; a null result or any other state
                // goes to the error branch.
                if (returnData != null && returnData.State == 1)
                {
                    AppData.AppConfigData.singleLoginConfig = returnData.ReData.singleLoginConfig;
                    AppData.AppConfigData.balancingOTSServer = returnData.ReData.balancingOTSServer;
                    AppData.SchoolEntity.schoolInfo.status = 1;
                    AppData.SchoolEntity.schoolInfo.data = returnData.ReData.schoolinfo;
                    AppData.LoginTypeEntity.loginType = returnData.ReData.loginType;
                    // One KillProcess list is split by ProcessType: 0 goes to killProcessList and
                    // 1 to virtualCameraList. Entries with other types are dropped.
                    AppData.CheckList.killProcessList = returnData.ReData.KillProcess.Where(p => p.ProcessType == 0).ToList();
                    AppData.CheckList.virtualCameraList = returnData.ReData.KillProcess.Where(p => p.ProcessType == 1).ToList();
                    AppData.CheckList.VOSList = returnData.ReData.VOSList;
                    AppData.CheckList.computerConfig = returnData.ReData.comConfig;
                    AppData.CheckList.vosCameraList = returnData.ReData.vosCameraList;
                    // vosScreenList is the subset of vosCameraList with deviceType 2;
                    // vosCameraList itself keeps every entry. A null list throws here and ends up
                    // in the catch.
                    AppData.CheckList.vosScreenList = returnData.ReData.vosCameraList.Where(p => p.deviceType == 2).ToList();
                    // These four are the exam-service keys, kept on OTSKeys and separate from the
                    // ManageKeys set by LoadMangeEncryptionData.
                    AppData.Encryption.OTSKeys.C2S_C_PublicKey = returnData.ReData.OTSKeys.C2S_C_PublicKey;
                    AppData.Encryption.OTSKeys.S2C_C_PrivateKey = returnData.ReData.OTSKeys.S2C_C_PrivateKey;
                    AppData.Encryption.OTSKeys.S2C_S_PublicKey = returnData.ReData.OTSKeys.S2C_S_PublicKey;
                    AppData.Encryption.OTSKeys.C2S_S_PrivateKey = returnData.ReData.OTSKeys.C2S_S_PrivateKey;
                    // ApiHost set here is the base Uri that SetClientLoginCookeis attaches cookies
                    // to, so this step must run before it.
                    AppData.ApiMap.OTSApi.ApiHost = returnData.ReData.OTSApiHost;
                    AppData.ApiMap.OTSApi.ApiHostList = returnData.ReData.OTSApiHostList;
                    AppData.PreExamNoteEntity.preExamNote.data = returnData.ReData.preExamNote;
                    AppData.PreExamNoteEntity.preExamNotes.data = returnData.ReData.preExamNotes;

                    // Each configKey/configValue pair goes into SessionConfigInfoData through Set;
                    // LoadCameraData and the RunSkipLogType setting read from this store
                    // afterwards.
                    foreach (var c in returnData.ReData.configInfoList)
                    {
                        AppData.SessionConfigInfoData.Set(c.configKey, c.configValue);
                    }
                }
                else
                {
                    Utils.GlobalLog.GlobalLogHelper.WriteGloablLog(writeGloablLogParam, Utils.GlobalLog.NowGlobalLogState.错误, "加载配置服务出错",null, new Utils.GlobalLog.GlobalLogParamModel("returnData", returnData));
                    // This throw is inside the try, so the catch below also handles it: the
                    // failure is logged under both logs before it leaves the method.
                    throw new Exception("加载配置服务出错");
                }
            }
            catch (Exception ex)
            {
                Utils.LogHelper.WriteErrorLog("LoadCheckListKeys()", 1, ex);
                Utils.GlobalLog.GlobalLogHelper.WriteGloablLog(writeGloablLogParam, Utils.GlobalLog.NowGlobalLogState.运行结束, "加载配置服务出错", ex);
            
                // Rethrowing means a failed config load aborts the caller; in LocalLoad no later
                // step runs.
                throw ex;
            }



            Utils.GlobalLog.GlobalLogHelper.WriteGloablLog(writeGloablLogParam, Utils.GlobalLog.NowGlobalLogState.运行结束, "LoadCheckListKeys运行结束");
        }


        /// <summary>
        /// Chooses which client-manage server host to use and keeps the choice stable across runs
        /// by saving a random number to a file. Selection is on unless IsAutoSelectServer is set to
        /// something other than "true".
        /// </summary>
        public static void LoadRandOTSClientServerHost()
        {
            string isAutoSelectServer = Utils.AppHelper.GetAppSettingsValue("IsAutoSelectServer");
            // An empty setting counts as "true"; the comparison below ignores case.
            if (isAutoSelectServer == "")
                isAutoSelectServer = "true";
            if (isAutoSelectServer.ToLower() == "true")
            {
                try
                {
                    Random rd = new Random();
                    // Random.Next(1, 100) returns 1 to 99, never 0, so once saved the file never
                    // holds the "not chosen yet" marker 0 again.
                    int rn = rd.Next(1, 100);
                    string randOTSClientServerHostKeyPath = AppData.AppConfigData.randOTSClientServerHostKeyPath;
                    // A missing file is created holding "0", which the next check treats as not
                    // yet chosen.
                    if (!System.IO.File.Exists(randOTSClientServerHostKeyPath))
                    {
                        System.IO.File.WriteAllText(randOTSClientServerHostKeyPath, "0");
                    }
                    int temprn = Utils.Extend.Ext.ToInt(System.IO.File.ReadAllText(randOTSClientServerHostKeyPath));
                    // Only a 0 read from the file is replaced, so the first run's number is reused
                    // on every later start and the same host keeps being picked while the list is
                    // unchanged.
                    if (temprn == 0)
                    {
                        temprn = rn;
                        System.IO.File.WriteAllText(randOTSClientServerHostKeyPath, rn.ToString());
                    }

                    //设置服务器
                    SetServerHostList();

                    // The saved number modulo the list length picks the host index: 37 with two
                    // hosts gives 37 % 2 = 1, the second host. An empty list would throw here, and
                    // the empty catch leaves the previous host in place.
                    AppData.AppConfigData.serviceId = (temprn % AppData.AppConfigData.otsClientServerHostList.Count);
                    string OTSClientServerHost = AppData.AppConfigData.otsClientServerHostList.FirstOrDefault();
                    // serviceId is a remainder of Count, so the index is in range whenever this is
                    // reached; FirstOrDefault above is the starting value.
                    if (AppData.AppConfigData.otsClientServerHostList.Count >= (AppData.AppConfigData.serviceId))
                    {
                        OTSClientServerHost = AppData.AppConfigData.otsClientServerHostList[AppData.AppConfigData.serviceId];
                    }
                    AppData.AppConfigData.tempOtsClientServerHost = OTSClientServerHost;
                    // The chosen host is stored in tempOtsClientServerHost before the facade
                    // reloads its host list.
                    Facade.ManageServiceFaceBase.LoadServerHostList();
                }
                catch { }
            }
        }

        /// <summary>
        /// Refills otsClientServerHostList from the manage service's comma-separated host string,
        /// or from the built-in two-host list if that call throws.
        /// </summary>
        private static void SetServerHostList()
        {
            // The list is cleared first, so repeated calls replace the hosts rather than add to
            // them.
            AppData.AppConfigData.otsClientServerHostList.Clear();
            string schoolCode = AppData.AppConfigData.schoolCode;
            // The fallback string holds two hosts joined by a comma, the same format the service
            // returns.
            string serverHost = "http://otsclient.example/" + "," + "https://otsclient-mirror.example/";
            try
            {
                serverHost = Facade.OTSClientManageService.ServerHostListService.LoadServerHostList(schoolCode);
            }
            catch
            {
                serverHost = "http://otsclient.example/" + "," + "https://otsclient-mirror.example/";
            }
            // Distinct removes repeated hosts, so a service string such as "a,b,a" yields two
            // entries and the modulo in the caller spreads over unique hosts only.
            AppData.AppConfigData.otsClientServerHostList.AddRange(serverHost.Split(',').Distinct().ToList());
        }


        /// <summary>
        /// Runs the main local startup sequence; schoolCode is read from AppConfigData, which
        /// LoadAppConfig fills, so that method is expected to have run before this.
        /// </summary>
        public static void LocalLoad()
        {
            Utils.GlobalLog.WriteGloablLogParam writeGloablLogParam = new Utils.GlobalLog.WriteGloablLogParam("LocalLoad()");
            Utils.GlobalLog.GlobalLogHelper.WriteGloablLog(writeGloablLogParam, Utils.GlobalLog.NowGlobalLogState.开始, "LocalLoad开始加载");

            LoadAppConfigData();
            LoadMangeEncryptionData();
            LoadRandOTSClientServerHost();
            // Config loading comes after host selection and before everything that reads
            // SessionConfigInfoData; if it throws, the rest of LocalLoad is skipped and the end
            // entry is not logged.
            LoadCheckListKeys(AppData.AppConfigData.schoolCode);
            // RunSkipLogType comes from the config pairs just loaded; an empty string is passed
            // when the key is absent.
            Utils.LogHelper.SetSkipLogType(AppData.SessionConfigInfoData.Get("RunSkipLogType", ""));
            LoadDateTimeService();
            LoadCameraData();
            LoadImeData();
            Utils.GlobalLog.GlobalLogHelper.WriteGloablLog(writeGloablLogParam, Utils.GlobalLog.NowGlobalLogState.运行结束, "LocalLoad结束运行");

        }

        /// <summary>
        /// Reapplies the two settings that read SessionConfigInfoData, for use after those values
        /// change.
        /// </summary>
        public static void ReLoadConfig()
        {
            LoadCameraData();
            Utils.LogHelper.SetSkipLogType(AppData.SessionConfigInfoData.Get("RunSkipLogType", ""));
        }

        /// <summary>
        /// Turns the start-parameter string airborne into cookies on the exam-service host. It
        /// returns the isLegalAccess flag.
        /// </summary>
        public static bool SetClientLoginCookeis()
        {

            JaltaVio.OTSClient.Utils.GlobalLog.WriteGloablLogParam writeGloablLogParam = new Utils.GlobalLog.WriteGloablLogParam("SetClientLoginCookeis()");
            Utils.GlobalLog.GlobalLogHelper.WriteGloablLog(writeGloablLogParam, Utils.GlobalLog.NowGlobalLogState.开始, "SetClientLoginCookeis开始加载");
            bool isLegalAccess = false;
            // A fresh cookie store is created before any cookie is added.
            Utils.Net.CookiesHelper.CreateCookies();
            // airborne is a ';'-separated list of name:value pairs; a null airborne throws here,
            // outside the per-item try.
            string[] cutCookies = AppData.AppConfigData.ClientStartParm.airborne.Split(';');
            Utils.GlobalLog.GlobalLogHelper.WriteGloablLog(writeGloablLogParam, Utils.GlobalLog.NowGlobalLogState.错误, "cutCookies", null, new Utils.GlobalLog.GlobalLogParamModel("cutCookies", cutCookies.Length));
            foreach (string item in cutCookies)
            {
                try
                {
                    // "sid:abc" gives Cookie("sid","abc"). "t:x:y" keeps only "x" as the value,
                    // and an empty segment, as after a trailing ';', has no [1] and is logged and
                    // skipped without stopping the loop.
                    string[] itemarr = item.Split(':');
                    // The Uri is built from OTSApi.ApiHost set by LoadCheckListKeys; an unset or
                    // malformed host throws inside the try for every item, so no cookie is added.
                    Utils.Net.CookiesHelper.AddCookie(
                    new Uri(AppData.ApiMap.OTSApi.ApiHost),
                    new System.Net.Cookie(itemarr[0], itemarr[1])
                   );
                    Utils.GlobalLog.GlobalLogHelper.WriteGloablLog(writeGloablLogParam, Utils.GlobalLog.NowGlobalLogState.错误, " NetHelper.CookieContainer");
                }
                catch (Exception ex)
                {
                    Utils.GlobalLog.GlobalLogHelper.WriteGloablLog(writeGloablLogParam, Utils.GlobalLog.NowGlobalLogState.错误, "NetHelper.CookieContainer添加出错", ex);
                }
            }
            return isLegalAccess;
        }





        public static void NetLoad()
        { 
        
        }

        /// <summary>
        /// Delegates school-version selection to the unified-version business code, which fills its
        /// AppData itself.
        /// </summary>
        public static void LoadSelectSchoolVersion()
        { 
            JaltaVio.OTSClient.Business.OTSApi.OTSUnifiedVersionManagementBusiness.LoadAppDataSelectSchoolVersion();
        }

    }
}
