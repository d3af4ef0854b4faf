/*
 * Logs a user in to the OTS service. login normalizes the name and password and transforms the
 * password using a session setting or, failing that, the school code. It then picks an API host
 * from the user name, clears cookies, requests the check code and calls Login with the user object
 * as URI parameters. The host choice writes the shared OTSApi.ApiHost, so it has to run before the
 * API calls. The other methods wrap single OTS calls or return cached student data.
 */
using JaltaVio.OTSClient.AppData;
using static JaltaVio.OTSClient.AppData.ApiMap;
using JaltaVio.OTSClient.Model.Api.OTSService;
using JaltaVio.OTSClient.Model.Api.OTSService.BaseModel;
using JaltaVio.OTSClient.Utils;
using JaltaVio.OTSClient.Utils.Extend;
using JaltaVio.OTSClient.Utils.Net;
using System;
using System.Linq;
using System.Text;

namespace JaltaVio.OTSClient.Facade.OTSService
{
    public class OTSAccessManagement : OTSFacadeBase
    {

        public static OTSResultData<ResultOTSUserLogin> login(ParamsOTSUserLogin userInfo)
        {

            OTSResultData<ResultOTSUserLogin> loginResult = new OTSResultData<ResultOTSUserLogin>();

            // Every login request is sent with roleType 2, whatever the caller set.
            userInfo.roleType = 2;

            userInfo.name = StringHelper.ToDBC(userInfo.name).Trim();
            userInfo.pass = StringHelper.ToDBC(userInfo.pass).Trim();

            // A non-empty PasswordEncryptionType session value takes precedence, and the
            // school-code switch below is used only when it is missing or empty.
            string PasswordEncryptionType = SessionConfigInfoData.Get<string>("PasswordEncryptionType", "");
            if (PasswordEncryptionType.IsNullOrEmpty())
            {
                // For the listed codes the password is either passed through or transformed,
                // depending on whether method is "client". Any other school code gets the
                // lower-cased MD5 string.
                switch (AppConfigData.schoolCode.ToLower())
                {
                    case "jluexam":
                    case "jlu":
                        if (userInfo.method == "client")
                            userInfo.pass = (userInfo.pass);
                        else
                            userInfo.pass = SecurityHelper.GetStrMD5(userInfo.pass).ToLower();
                        break;
                    case "lzu_online":
                    case "lzucj_online":
                    case "lzu_online_dev":
                    case "lzuysc":
                    case "lzurxks":
                    case "lzuexam":
                    case "cmjnu":
                        if (userInfo.method == "client")
                            userInfo.pass = FacadeSecurity.C2OTS(userInfo.pass);
                        else
                            userInfo.pass = (userInfo.pass);
                        break;
                    default:
                        userInfo.pass = SecurityHelper.GetStrMD5(userInfo.pass).ToLower();
                        break;
                }
            }
            else
            {
                switch (PasswordEncryptionType)
                {
                    case ("none"):
                        if (userInfo.method == "client")
                            userInfo.pass = (userInfo.pass);
                        else
                            userInfo.pass = SecurityHelper.GetStrMD5(userInfo.pass).ToLower();
                        break;
                    case ("rsa"):
                        if (userInfo.method == "client")
                            userInfo.pass = FacadeSecurity.C2OTS(userInfo.pass);
                        else
                            userInfo.pass = (userInfo.pass);
                        break;
                    case ("md5"):
                        userInfo.pass = SecurityHelper.GetStrMD5(userInfo.pass).ToLower();
                        break;
                    // Unknown encryption types are handled the same way as "md5".
                    default:
                        userInfo.pass = SecurityHelper.GetStrMD5(userInfo.pass).ToLower();
                        break;
                }
            }

            // 负载均衡
            BalancingOTSServer(userInfo.name);

            // Cookies are cleared after the host is chosen and before the check-code and Login
            // requests.
            CookiesHelper.ClearCookie();

            userInfo.tenant = AppConfigData.schoolCode;

            // The check-code result is discarded.
            checkCode();

            return GetOTSApiResultData<ResultOTSUserLogin>("Login", userInfo.ToUriParam(""));
        }

        /// <summary>
        /// Maps a user name to a server group and repoints OTSApi.ApiHost. It does nothing unless
        /// balancing is enabled (isBalancingOTSServer == 1) and userGroupCount is non-zero. Any
        /// exception is logged rather than thrown, and the host stays as it was.
        /// </summary>
        private static void BalancingOTSServer(string username)
        {

            try
            {
                if (AppConfigData.balancingOTSServer != null && AppConfigData.balancingOTSServer.isBalancingOTSServer == 1 && AppConfigData.balancingOTSServer.userGroupCount != 0)
                {
                    // Trimming and upper-casing first means one account maps to one group
                    // regardless of case or surrounding spaces.
                    username = username.Trim().ToUpper();
                    string strMd = SecurityHelper.GetStrMD5(username);
                    int sum = 0;
                    var bytes = Encoding.UTF8.GetBytes(strMd.ToString());
                    for (int i = 0; i < bytes.Length; i++)
                    {
                        sum = sum + bytes[i];
                    }
                    if (sum != 0)
                    {
                        // For example, a byte sum of 2000 with userGroupCount 3 gives index 2,
                        // which matches an entry whose BalancingGroup is "0,2".
                        int randSchoolCodeIndex = sum % AppConfigData.balancingOTSServer.userGroupCount;
                        string _ApiHost = OTSApi.ApiHost;
                        // The first entry whose comma-separated BalancingGroup contains the index
                        // wins. If none matches, the current host is kept.
                        foreach (var item in OTSApi.ApiHostList)
                        {
                            if (item.BalancingGroup.Split(',').Any(p => p == randSchoolCodeIndex.ToString()))
                            {
                                _ApiHost = item.otsHost;
                                break;
                            }
                        }
                        OTSApi.ApiHost = _ApiHost;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrorLog("BalancingOTSServer()", 5, ex, username, false);
            }

        }

        public static OTSResultData<ResultOTSUserLogin> clientCheckLogin()
        {
            // The three client start parameters are packed into an anonymous object so that
            // ToUriParam can turn them into the query string.
            var userInfo = new
            {
                AppConfigData.ClientStartParm.accountType,
                AppConfigData.ClientStartParm.arrangementId,
                AppConfigData.ClientStartParm.st
            };

            OTSResultData<ResultOTSUserLogin> loginResult = new OTSResultData<ResultOTSUserLogin>();

            loginResult = GetOTSApiResultData<ResultOTSUserLogin>("ClientCheckLogin", userInfo.ToUriParam(""));

            return loginResult;
        }

        public static OTSResultData<string> checkCode()
        {
            return GetOTSApiImage<string>("CheckCode", null, null);
        }

        /// <summary>
        /// 获取学生简易数据
        /// </summary>
        /// <param name="paramsStudentId"></param>
        /// <returns></returns>
        public static string GetStudentSimpleInformation(ParamsStudentId paramsStudentId)
        {
            return PostOTSApiResultData<ParamsStudentSimpleInformation>("GetStudentSimpleInformation", null, paramsStudentId.ToUriParam(""));
        }

        /// <summary>
        /// Returns the cached StudentInfoEntity value without any network call.
        /// </summary>
        public static string GetLocalStudentSimpleInformation()
        {
            return StudentInfoEntity.studentSimpleInfo;
        }


    }
}
