/*
 * Sends a log entry to the management service at most once per log content, and builds a
 * user-identity record for logs from session, login and app config data. SendLog holds a static
 * lock while it asks the service whether this log is already known. It posts the log only when the
 * answer is "FALSE". It returns true when the post succeeded or when no post was needed.
 */
using JaltaVio.OTSClient.AppData;
using JaltaVio.OTSClient.Model.Api.OTSService;
using JaltaVio.OTSClient.Utils;
using JaltaVio.OTSClient.Utils.Log;
using System;
using JaltaVio.OTSClient.Model.Api.ManageService.BaseModel;
using JaltaVio.OTSClient.Facade.OTSService;

namespace JaltaVio.OTSClient.Business.OTSApi
{
    public class OTSLogBusiness
    {
        /// <summary>
        /// All callers share this lock, so the check-then-send pair in SendLog runs one call at a
        /// time; without it, two threads could both get FALSE and send the same log twice.
        /// </summary>
        static object loglock = new object();
        public static bool SendLog(string log,int level,string logType)
        {
            bool result = false;
            lock (loglock)
            {
                //检查该消息是否已经发送过，如果审核有问题就不允许发送该类的消息
                ManageResultData<dynamic> userInfo = Facade.OTSClientManageService.OTSGetConfigData.GetIsHaveTheLogMd5(log);
                if ((userInfo.State != -1 || userInfo.State != 0) && userInfo.ReData != null)
                {
                    // The comparison ignores case, so "false" also leads to a send, judged
                    // successful when State is not -1; any other non-null answer returns true
                    // without sending.
                    if (userInfo.ReData.ToUpper() == "FALSE")
                    {
                        ManageResultData<object> dataResult = Facade.OTSClientManageService.OTSGetConfigData.SendMajorLogInfo(log, level, logType);
                        if (dataResult.State != -1)
                        {
                            result = true;
                        }
                    }
                    else
                    {
                        result = true;
                    }
                }
            }
            return result;
        }

        public static UserInfoForLog GetUserInfo()
        {
            return new UserInfoForLog()
            {
                PCMd5=SessionData.Get<string>("userPCInfoMD5"),
                userName=LoginUserInfo.userName,
                schoolCode=AppConfigData.schoolCode
            };
        }
    }
}
