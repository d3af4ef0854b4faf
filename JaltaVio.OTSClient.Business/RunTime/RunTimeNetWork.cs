/*
 * Checks whether the machine is online, records the outcome on the shared "checkNetwork" entry of
 * CheckList.checkItems, and can rewrite the DNS servers of active adapters. IsConnectedInternet
 * asks the Windows wininet API for the local connection state. Check goes through
 * RuningNetWorkIsConnecting to checkNetWork, which requests a check page from the API host. Both
 * paths stamp the entry with the user name and time, set it to Ready, then to Success or
 * CheckFaild with a reason. SetDNS takes the names from getAdapters and pipes netsh commands into
 * a hidden cmd.exe; Do is not supported.
 */
using JaltaVio.OTSClient.AppData;
using static JaltaVio.OTSClient.AppData.ApiMap;
using JaltaVio.OTSClient.Model.App.AppModel;
using JaltaVio.OTSClient.Utils;
using JaltaVio.OTSClient.Utils.Extend;
using JaltaVio.OTSClient.Utils.GlobalLog;
using JaltaVio.OTSClient.Utils.Net;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Sockets;

using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Net.Mime;
using System.Net.NetworkInformation;
using MachineInfo = JaltaVio.OTSClient.Business.ComputerInfo.MachineInfo;


namespace JaltaVio.OTSClient.Business.RunTime
{
    public class RunTimeNetWork : IRunTime
    {
        /// <summary>
        /// 判断网络是连通状态
        /// </summary>
        /// <returns></returns>
        [DllImport("wininet", CallingConvention = CallingConvention.Winapi)]
        private static extern bool InternetGetConnectedState(out Int32 connectionDescription, Int32 reservedValue);

        public bool IsConnectedInternet()
        {
            // The check item is found by name and changed in place, so anything holding
            // CheckList.checkItems sees the new reason and state.
            var landNetWork = CheckList.checkItems.FirstOrDefault(p => p.checkName == "checkNetwork");
            landNetWork.UserName = MachineInfo.GetUserName();
            landNetWork.OccerTime = AppConfigData.globalDateTime.ToString();
            landNetWork.CheckState = EnumCheckState.Ready;
            int desc = 0;
            // This only reflects the local connection state; unlike checkNetWork, it does not
            // contact the server.
            if (InternetGetConnectedState(out desc, 0))
            {
                landNetWork.Reason = "本地网络已连接";
                landNetWork.CheckState = EnumCheckState.Success;
                return true;
            }
            else
            {
                landNetWork.Reason = "本地网络断开";
                landNetWork.CheckState = EnumCheckState.CheckFaild;
                return false;
            }

        }

        #region 获取网卡信息
        /// <summary>
        /// 获取网卡信息
        /// </summary>
        /// <returns></returns>
        public List<string> getAdapters()
        {
            WriteGloablLogParam writeGloablLogParam = new WriteGloablLogParam("RunTimeNetWork.getAdapters()");
            GlobalLogHelper.WriteGloablLog(writeGloablLogParam, NowGlobalLogState.StartEngine, "获取到网卡列表了", null);
            List<string> adapters = new List<string>();
            try
            {
                // Keeps adapters that are Wi-Fi, Ethernet or Ethernet3Megabit and are Up, and
                // returns their connection names, the form netsh expects after name=. A
                // disconnected Ethernet port or a loopback adapter is left out.
                adapters = NetworkInterface.GetAllNetworkInterfaces()
                    .Where(p => ((p.NetworkInterfaceType == NetworkInterfaceType.Wireless80211
                        || p.NetworkInterfaceType == NetworkInterfaceType.Ethernet
                        || p.NetworkInterfaceType == NetworkInterfaceType.Ethernet3Megabit)
                    && p.OperationalStatus == OperationalStatus.Up))
                    .Select(p => p.Name).ToList();
                GlobalLogHelper.WriteGloablLog(writeGloablLogParam, NowGlobalLogState.EndEngine, "获取到网卡列表了", null,new GlobalLogParamModel("adapters",adapters));

            }
            catch (Exception e)
            {
                LogHelper.WriteErrorLog("getAdapters", 2, e);
                GlobalLogHelper.WriteGloablLog(writeGloablLogParam, NowGlobalLogState.Error, "获取到网卡列表出错", e);
            }
            // If enumeration throws, the assignment never happens, so the empty list created above
            // is returned.
            return adapters;
        }
        #endregion

        #region 给网卡设置 DNS
        /// <summary>
        /// 给网卡设置 DNS
        /// </summary>
        public void SetDNS()
        {
            WriteGloablLogParam writeGloablLogParam = new WriteGloablLogParam("RunTimeNetWork.SetDNS()");
            GlobalLogHelper.WriteGloablLog(writeGloablLogParam, NowGlobalLogState.StartEngine, "设置dns", null);
            try
            {
                // With no matching adapters the loop writes nothing and the shell only receives
                // exit.
                List<string> adapters = getAdapters();


                // A single shell serves all adapters; lines written to its redirected standard
                // input run in the order written.
                var process = new Process();
                process.StartInfo.FileName = "cmd.exe";
                process.StartInfo.UseShellExecute = false;
                process.StartInfo.RedirectStandardInput = true;
                process.StartInfo.RedirectStandardOutput = true;
                process.StartInfo.RedirectStandardError = true;
                process.StartInfo.CreateNoWindow = true;
                process.Start();
                GlobalLogHelper.WriteGloablLog(writeGloablLogParam, NowGlobalLogState.StartEngine, "启动进程", null);
                // The set command replaces the adapter's DNS list with one static server and
                // register=none; the add command then puts a second server at index 2. Running
                // them in this order leaves exactly these two entries.
                var cmd = "netsh interface ip set dns name=\"{0}\" static addr=223.5.5.5 register=none";
                var cmd1 = "netsh interface ip add dns name=\"{0}\" addr=223.6.6.6 2";
                foreach (var adapter in adapters)
                {
                    // The adapter name sits inside quotes in the template, so names containing
                    // spaces stay one argument.
                    var adapterCmd = string.Format(cmd, adapter);
                    var adapterCmd1 = string.Format(cmd1, adapter);
                    process.StandardInput.WriteLine(adapterCmd);
                    process.StandardInput.WriteLine(adapterCmd1);
                    GlobalLogHelper.WriteGloablLog(
                        writeGloablLogParam, NowGlobalLogState.StartEngine, 
                        "执行命令", null,
                        new GlobalLogParamModel("cmd",adapterCmd),
                        new GlobalLogParamModel("cmd1",adapterCmd1)
                        );
                }
                // exit closes the shell after the queued commands. Exceptions caught below come
                // only from starting cmd.exe or writing to its input, since netsh output is never
                // read here.
                process.StandardInput.WriteLine("exit");
            }
            catch (Exception e)
            {
                LogHelper.WriteErrorLog("SetDNS", 2, e);
                GlobalLogHelper.WriteGloablLog(writeGloablLogParam, NowGlobalLogState.Error,"设置DNS出错", e);
            }
        }
        #endregion

        #region 设备，运行环境网络是否连接
        /// <summary>
        /// 设备，运行环境网络是否连接
        /// </summary>
        /// <returns></returns>
        public bool RuningNetWorkIsConnecting()
        {
            WriteGloablLogParam writeGloablLogParam = new WriteGloablLogParam("RunTimeNetWork.RuningNetWorkIsConnecting()");
            GlobalLogHelper.WriteGloablLog(writeGloablLogParam, NowGlobalLogState.StartEngine, "RuningNetWorkIsConnecting开始加载", null);

            // Same entry that IsConnectedInternet updates, so whichever check runs last decides
            // what it shows.
            var landNetWork = CheckList.checkItems.FirstOrDefault(p => p.checkName == "checkNetwork");
            landNetWork.UserName = MachineInfo.GetUserName();
            landNetWork.OccerTime = AppConfigData.globalDateTime.ToString();
            landNetWork.CheckState = EnumCheckState.Ready;
            if (checkNetWork())
            {
                landNetWork.Reason = "本地网络已连接";
                landNetWork.CheckState = EnumCheckState.Success;
                GlobalLogHelper.WriteGloablLog(writeGloablLogParam, NowGlobalLogState.Error, "RuningNetWorkIsConnecting运行结束", null,new GlobalLogParamModel("checkNetWork",landNetWork));
                return true;
            }
            // Reached only when checkNetWork returned false; the reason text differs from
            // IsConnectedInternet's failure text.
            landNetWork.Reason = "网络异常,请检查本地电脑网络设置";
            landNetWork.CheckState = EnumCheckState.CheckFaild;
            GlobalLogHelper.WriteGloablLog(writeGloablLogParam, NowGlobalLogState.Error, "RuningNetWorkIsConnecting运行结束", null,new GlobalLogParamModel("checkNetWork",landNetWork));
            return false;

        }

        public bool Check()
        {
            //1. 加载
            WriteGloablLogParam writeGloablLogParam = new WriteGloablLogParam("RunTimeNetWork.Check()");
            GlobalLogHelper.WriteGloablLog(writeGloablLogParam, NowGlobalLogState.StartEngine, "Check开始加载", null);

            // Check's result is exactly RuningNetWorkIsConnecting's result.
            if (RuningNetWorkIsConnecting())
            {
                GlobalLogHelper.WriteGloablLog(writeGloablLogParam, NowGlobalLogState.Error, "Check结束运行", null);
                return true;
            }
            else
            {
                GlobalLogHelper.WriteGloablLog(writeGloablLogParam, NowGlobalLogState.Error, "Check结束运行", null);

                return false;
            }
        }

        /// <summary>
        /// Holds the URL built by the most recent checkNetWork call.
        /// </summary>
        private string checkNetWorkUrl = "";
        public bool checkNetWork()
        {
            WriteGloablLogParam writeGloablLogParam = new WriteGloablLogParam("RunTimeNetWork.DownloadPic()");
            GlobalLogHelper.WriteGloablLog(writeGloablLogParam, NowGlobalLogState.StartEngine, "DownloadPic开始加载", null);
            try
            {
                // Random.Next(1, 10000) yields 1 to 9999, giving a URL such as ApiHost +
                // "check.html?4821", so repeated checks ask for different URLs.
                checkNetWorkUrl = $"{ApiMap.OTSApi.ApiHost}{"check.html?"}{new Random().Next(1, 10000)}";
                bool IsOk = false;
                // The helper reports success through the ref flag and is passed 15000 as its
                // limit; the downloaded text is discarded and only IsOk decides the result.
                AppEasyNetHelper.DownLoadString(checkNetWorkUrl, ref IsOk, 15000);
                GlobalLogHelper.WriteGloablLog(writeGloablLogParam, NowGlobalLogState.Error, $"DownloadPic运行结束,isok:{IsOk}", null);
                return IsOk;
            }
            catch (Exception e)
            {
                // Any exception during the request counts as not connected.
                GlobalLogHelper.WriteGloablLog(writeGloablLogParam, NowGlobalLogState.Error, "DownloadPic出现异常", e);
                return false;
            }
        }
        #endregion

        public bool Do()
        {
            // This runtime supports only checking; calling Do always throws.
            throw new NotSupportedException();
        }




    }

}
