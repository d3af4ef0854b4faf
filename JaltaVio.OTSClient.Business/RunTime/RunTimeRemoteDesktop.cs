/*
 * Decides whether the machine is being used over a remote session and records the verdict on the
 * shared "checkRemoteDesktop" check item. It looks at the sessions listed by
 * ComputerLoginUserInfo. IsExistRemoteDesktop returns true for a remote session and also for any
 * error, so an unknown state counts as failed. Check and Do throw NotSupportedException.
 */
using System;
using System.Linq;
using System.Management;
using JaltaVio.OTSClient.AppData;
using JaltaVio.OTSClient.Business.ComputerInfo;
using JaltaVio.OTSClient.Model.App.AppModel;
using JaltaVio.OTSClient.Utils;
using JaltaVio.OTSClient.Utils.Cmd;
using JaltaVio.OTSClient.Utils.GlobalLog;

namespace JaltaVio.OTSClient.Business.RunTime
{
    public class RunTimeRemoteDesktop : IRunTime
    {
        public bool Check()
        {
            throw new NotSupportedException();
        }

        public bool IsExistRemoteDesktop()
        {
            WriteGloablLogParam IsExistRemoteDesktopGlp = new WriteGloablLogParam($"RunTimeRemoteDesktop.IsExistRemoteDesktop()");
            GlobalLogHelper.WriteGloablLog(IsExistRemoteDesktopGlp, NowGlobalLogState.Trace, $"IsExistRemoteDesktop开始加载");
            //检查远程登陆，如果远程登陆也是没有许可的
            ComputerLoginUserInfo list = new ComputerLoginUserInfo();
            var cr = CheckList.checkItems.FirstOrDefault(p => p.checkName == "checkRemoteDesktop");
            try
            {
                cr.UserName = MachineInfo.GetUserName();
                cr.OccerTime = AppData.AppConfigData.globalDateTime.ToString();
                cr.CheckState = EnumCheckState.doing;
                // A session whose type is anything other than "Services", "Console" or "Glass"
                // counts as remote. The first such session sets the error state and returns at
                // once, without looking at the rest.
                foreach (ComputerLoginUserInfoModel item in list.ComputerLoginUserInfoList)
                {
                      if (item.SessionType !="Services" && item.SessionType != "Console" && item.SessionType != "Glass")
                    {
                        cr.Reason = "计算机正被远程桌面中";
                        cr.CheckState = EnumCheckState.error;
                        GlobalLogHelper.WriteGloablLog(IsExistRemoteDesktopGlp, NowGlobalLogState.E, $"IsExistRemoteDesktop检测计算机被远程", null, new GlobalLogParamModel("checkRemoteDesktop", cr), new GlobalLogParamModel("item", item));
                        return true;
                    }
                }
                // Reached only when no session failed the test, which includes an empty session
                // list.
                cr.Reason = "计算机没有被远程桌面";
                cr.CheckState = EnumCheckState.complete;
                GlobalLogHelper.WriteGloablLog(IsExistRemoteDesktopGlp, NowGlobalLogState.E, $"IsExistRemoteDesktop检测完成", null, new GlobalLogParamModel("checkRemoteDesktop", cr));
                return false;
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrorLog("IsExistRemoteDesktop()", 5, ex);
                // The item is null if the check list has no entry with this name, so it is updated
                // only when present. The method still returns true, so the check fails.
                if (cr != null)
                {
                    cr.Reason = "无法确认计算机是否被远程桌面";
                    cr.CheckState = EnumCheckState.error;
                }
                GlobalLogHelper.WriteGloablLog(IsExistRemoteDesktopGlp, NowGlobalLogState.E, $"IsExistRemoteDesktop出现异常", ex, new GlobalLogParamModel("checkRemoteDesktop", cr));
                return true;
            }
        }

        public bool Do()
        {
            throw new NotSupportedException();
        }
    }
}
