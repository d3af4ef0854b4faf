using System;

namespace JaltaVio.OTSClient.Utils.Log
{
    /// <summary>
    /// 日志的发送与用户信息：业务层（OTSLogBusiness）启动时挂上，未挂上时日志留在本地库
    /// </summary>
    public static class LogData
    {
        public static Func<string, int, string, bool> SendLogHandler { get; set; }

        public static Func<UserInfoForLog> GetUserInfoHandler { get; set; }

        public static bool SendLog(string log, int level, string logType)
        {
            return SendLogHandler != null && SendLogHandler(log, level, logType);
        }

        public static UserInfoForLog GetUserInfo()
        {
            return GetUserInfoHandler != null ? GetUserInfoHandler() : new UserInfoForLog();
        }
    }

    public class UserInfoForLog
    {
        public string userName { get; set; }
        public string PCMd5 { get; set; }
        public string schoolCode { get; set; }
    }
}
