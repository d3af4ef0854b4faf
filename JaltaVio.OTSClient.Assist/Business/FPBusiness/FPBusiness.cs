/*
 * Collects the distinct directories of the executables of running processes and publishes them as
 * a JSON array in the shared memory file OTS_ProcessData. FPStart first creates that file, then
 * checks whether the current process runs as Administrator; if not, it asks Windows to relaunch
 * the same executable elevated through the runas verb and collects nothing in this run. Only an
 * elevated run enumerates processes and hands the list to OutputProcessPathFunction, which writes
 * it and then empties the caller's list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Principal;
using JaltaVio.OTSClient.Utils.Json;
using JaltaVio.OTSClient.Utils.GlobalLog;
using JaltaVio.OTSClient.Utils;
using System.Windows.Forms;

namespace JaltaVio.OTSClient.Assist.Business.FPBusiness
{
    public class FPBusiness
    {
        public void FPStart()
        {
            try
            {
                WriteGloablLogParam pm = new WriteGloablLogParam("FPStart()");
                GlobalLogHelper.WriteGloablLog(pm, NowGlobalLogState.启动, "FPStart开始运行");
                List<string> mData = new List<string>();

                MemoryMappedFilesHelper.initMemoryFile("OTS_ProcessData");
                bool admin = new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
                if (!admin)
                {
                    GlobalLogHelper.WriteGloablLog(pm, NowGlobalLogState.运行中, "以管理员身份重新运行："+ Application.ExecutablePath);
                    ProcessStartInfo startInfo = new ProcessStartInfo();
                    startInfo.UseShellExecute = true;
                    startInfo.WorkingDirectory = Environment.CurrentDirectory;
                    startInfo.FileName = Application.ExecutablePath;
                    startInfo.Verb = "runas";
                    try
                    {

                        Process.Start(startInfo);
                    }
                    catch (Exception ex)
                    {
                        GlobalLogHelper.WriteGloablLog(pm, NowGlobalLogState.结束, "管理员身份运行失败",ex);
                    }
                }
                else
                {
                    GlobalLogHelper.WriteGloablLog(pm, NowGlobalLogState.运行中, "启动程序");
                    // Processes whose MainModule can't be read throw and are skipped silently, so
                    // the list covers only processes this one can inspect.
                    foreach (Process systemProcesse in Process.GetProcesses())
                    {
                        try
                        {
                            string path = Path.GetDirectoryName(
                                systemProcesse.MainModule.FileName);
                            mData.Add(path);
                        }
                        catch (Exception)
                        {
                        }
                    }
                    // Several processes started from the same folder yield one entry; Distinct
                    // compares the paths as exact, case-sensitive strings.
                    mData = mData.Distinct().ToList();

                    GlobalLogHelper.WriteGloablLog(pm, NowGlobalLogState.运行中, "循环写入记录文件"+Json.ToJson(mData));

                    OutputProcessPathFunction(mData);
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// 写入进程数组
        /// </summary>
        /// <param name="writeData"></param>
        public void OutputProcessPathFunction(List<string> writeData)
        {
            MemoryMappedFilesHelper.WriteMemoryFiles("OTS_ProcessData", Json.ToJson(writeData));
            // Clears the list passed in, so a caller that keeps a reference to it sees it empty
            // afterwards.
            writeData.Clear();
        }
    }
}
