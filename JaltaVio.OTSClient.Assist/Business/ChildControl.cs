/*
 * Ties this process's lifetime to a parent process. LockMaster blocks until the memory-mapped file
 * "Ots_ClientInfoData" holds JSON with the parent's pid and stores that pid in MasterInfo.pid. It
 * then starts a background task that checks once per second whether that process still exists, and
 * exits this process with code 0 once it does not.
 */
using JaltaVio.OTSClient.Assist.AppData;
using JaltaVio.OTSClient.Assist.Model;
using JaltaVio.OTSClient.Utils.Json;
using JaltaVio.OTSClient.Utils;
using Newtonsoft.Json;
using System;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;

namespace JaltaVio.OTSClient.Assist.Business
{
    /// <summary>
    /// 子进程控制,PID跟随父进程，退出父进程
    /// </summary>
    public class ChildControl
    {
        /// <summary>
        /// 锁定父进程
        /// </summary>
        public static void LockMaster()
        {
            #region 初始化PID
            MemoryMappedFilesHelper.initMemoryFile("Ots_ClientInfoData", "DefaultGroup");
            OtsClientAppInfoModel initdata = JaltaVio.OTSClient.Utils.Json.Json.ToObject<OtsClientAppInfoModel>(MemoryMappedFilesHelper.ReadMemoryFiles<string>("Ots_ClientInfoData"));
            // Retries every 100 ms with no limit. Json.ToObject returns null for null input, so an
            // empty or unwritten file keeps the loop going.
            while (initdata == null)
            {
                initdata = JaltaVio.OTSClient.Utils.Json.Json.ToObject<OtsClientAppInfoModel>(MemoryMappedFilesHelper.ReadMemoryFiles<string>("Ots_ClientInfoData"));
                Thread.Sleep(100);
            }
            MasterInfo.pid = initdata.pid;
            #endregion
            Task.Run(() => {
                while (true) {
                    try
                    {
                        // Process.GetProcessById throws when no running process has that id, so
                        // the catch below is the normal exit path once the parent ends.
                        var pro = Process.GetProcessById(MasterInfo.pid);
                        if (pro == null) {
                            Environment.Exit(0);
                        }
                    }
                    catch (Exception ex)
                    {
                        Environment.Exit(0);
                    }
                    Thread.Sleep(1000);
                }
            });
        }
    }
}
