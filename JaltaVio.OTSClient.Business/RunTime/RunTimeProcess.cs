/*
 * Runs the process check of the client's check list and records the result on the shared
 * "checkProcess" item. FindProcessNameAndEndProcess first reads the process list as text lines
 * from a command helper and force-kills every entry of the kill list it finds there. It then calls
 * FindDLLNameAndEndProcess, which starts a separate helper executable, waits for it to report
 * folder paths through a memory-mapped file, and matches those folders against the virtual-camera
 * list through GetIllegalProcessKeyList and ConfirmFile. Each hit adds a CheckDetial, and the
 * item's state moves from doing to error or complete.
 */
using JaltaVio.OTSClient.AppData;
using JaltaVio.OTSClient.Business.ComputerInfo;
using JaltaVio.OTSClient.Model.Api.OTSService;
using JaltaVio.OTSClient.Model.App.AppModel;
using JaltaVio.OTSClient.Utils;
using JaltaVio.OTSClient.Utils.Extend;
using JaltaVio.OTSClient.Utils.GlobalLog;
using JaltaVio.OTSClient.Utils.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

namespace JaltaVio.OTSClient.Business.RunTime
{
    /// <summary>
    /// Check and Do from IRunTime throw NotSupportedException here, so callers must use the named
    /// methods instead.
    /// </summary>
    public class RunTimeProcess : IRunTime
    {
        /// <summary>
        /// Set once in the constructor from Environment.Is64BitOperatingSystem; ComputerSystem and
        /// FindDLLNameAndEndProcess read the environment again instead of this field.
        /// </summary>
        public bool is64;
        public bool Check()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Keyed by lower-cased process name. GetProcessesInfo(string, ...) adds each new name here
        /// and to processNameFirstPassDic together, always with the value true, and nothing in this
        /// class removes one.
        /// </summary>
        public Dictionary<string, bool> processNameDic = new Dictionary<string, bool>();

        public Dictionary<string, bool> processNameFirstPassDic = new Dictionary<string, bool>();

        private string err = "";

        public RunTimeProcess()
        {
            is64 = Environment.Is64BitOperatingSystem;
        }

        /// <summary>
        /// 获取进程列表
        /// </summary>
        /// <param name="ErrorMessage">错误信息</param>
        /// <returns>进程列表</returns>
        public List<ProcessesInfo> GetProcessesInfo(out string ErrorMessage)
        {
            List<ProcessesInfo> processesInfoList = new List<ProcessesInfo>();
            // Reading MainModule throws for processes this one cannot open, such as protected
            // system processes. Those processes are logged and left out instead of failing the
            // whole list.
            foreach (Process p in Process.GetProcesses())
            {
                try
                {
                    processesInfoList.Add(new ProcessesInfo(p.Id, p.ProcessName, p.TotalProcessorTime.TotalMilliseconds, p.WorkingSet64, p.MainModule.FileName));
                }
                catch (Exception ex)
                {
                    LogHelper.WriteErrorLog("GetProcessesInfo()", 5, ex);
                }
            }
            ErrorMessage = "";
            return processesInfoList;
        }

        /// <summary>
        /// 获取进程列表
        /// </summary>
        /// <param name="ProcessName">进程名</param>
        /// <param name="ErrorMessage">错误信息</param>
        /// <returns>进程列表</returns>
        public List<ProcessesInfo> GetProcessesInfo(string ProcessName, out string ErrorMessage)
        {
            try
            {
                // Names are lower-cased before the lookup, so "Foo" and "foo" register once. The
                // ContainsKey guard keeps Add from throwing on a repeat, and both dictionaries
                // change together so they keep the same keys.
                if (!processNameDic.ContainsKey(ProcessName.ToLower()))
                {
                    processNameDic.Add(ProcessName.ToLower(), true);
                    processNameFirstPassDic.Add(ProcessName.ToLower(), true);
                }
                List<ProcessesInfo> processesInfoList = new List<ProcessesInfo>();
                foreach (Process p in Process.GetProcessesByName(ProcessName))
                {
                    try
                    {
                        processesInfoList.Add(new ProcessesInfo(p.Id, p.ProcessName, p.TotalProcessorTime.TotalMilliseconds, p.WorkingSet64, p.MainModule.FileName));
                    }
                    catch (Exception ex)
                    {
                        LogHelper.WriteErrorLog("GetProcessesInfo()", 5, ex);
                    }
                }
                ErrorMessage = "";
                return processesInfoList;
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrorLog("GetProcessesInfo()", 5, ex);
                ErrorMessage = ex.Message.ToString();
            }
            // Reached only through the outer catch, for example when ProcessName is null. A null
            // return therefore means failure, and ErrorMessage holds the exception text.
            return null;
        }

        /// <summary>
        /// 结束进程
        /// </summary>
        /// <param name="pid">进程ID</param>
        /// <param name="ErrorMessage">错误信息</param>
        /// <returns>结果</returns>
        public bool EndProcess(int pid, out string ErrorMessage)
        {
            try
            {
                // GetProcessById throws when no process has this ID, so a process that has already
                // exited ends in the catch, which returns false with the exception message.
                Process p = Process.GetProcessById(pid);
                if (p == null)
                {
                    ErrorMessage = "进程不存在";
                    return false;
                }
                // Kill only requests termination. The wait below ensures the process is gone
                // before true is returned, and it blocks the caller for as long as that takes.
                p.Kill();
                p.WaitForExit(); //无限等待进程 p 的 EXE，直到进程退出
                p.Close(); // 释放与此组件关联的所有资源；
                ErrorMessage = "";
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrorLog("EndProcess()", 5, ex);
                ErrorMessage = ex.Message.ToString();
                return false;
            }
        }

        /// <summary>
        /// 判断该游戏进程是否存在，不存在为正常，存在则是非法的。
        /// 强杀统一按照批处理列表强杀。
        /// </summary>
        public void FindProcessNameAndEndProcess(bool isFirst = false)
        {
            WriteGloablLogParam grp = new WriteGloablLogParam($"RunTimeProcess.FindProcessNameAndEndProcess()");
            GlobalLogHelper.WriteGloablLog(grp, NowGlobalLogState.Trace, $"FindProcessNameAndEndProcess开始加载");
            // The check item is looked up by name in the shared CheckList. Its user, time and
            // state are overwritten on each run, and its detail list is cleared below before the
            // new findings are added.
            var cp = CheckList.checkItems.FirstOrDefault(p => p.checkName == "checkProcess");
            cp.UserName = MachineInfo.GetUserName();
            cp.OccerTime = AppConfigData.globalDateTime.ToString();
            cp.CheckState = EnumCheckState.doing;
            List<string> comProcessList;
            int illegalCount = 0;
            GlobalLogHelper.WriteGloablLog(grp, NowGlobalLogState.Step, $"通过批处理获取电脑上进程列表");
            var OSInfo = MachineInfo.GetMonitorSystem();
            // The process list arrives as text lines from a command helper, chosen by the
            // monitored system's OS info. Each kill-list key is matched against these lines, not
            // against Process objects.
            comProcessList = AppHelper.GetProcessByCmd(OSInfo.ToString());
            GlobalLogHelper.WriteGloablLog(grp, NowGlobalLogState.Step, $"通过批处理获取电脑上进程列表", null, new GlobalLogParamModel("comProcessList", comProcessList));
            cp.checkDetialList.Clear();
            //这部分为强杀清单
            foreach (var killProcess in CheckList.killProcessList)
            {
                try
                {
                    // The match is a case-insensitive substring test on the key plus ".EXE". The
                    // key "Foo" hits any line containing "FOO.EXE", including "MYFOO.EXE", and
                    // only the first matching line is kept for logging.
                    string findProcessNameStr = comProcessList.FirstOrDefault(x => x.ToUpper().Contains($"{killProcess.ProcessKey.ToUpper()}{".EXE"}"));
                    if (findProcessNameStr != null && findProcessNameStr.Count() > 0)
                    {
                        // This lookup stops a repeated kill-list key from adding a second detail,
                        // but illegalCount still rises for each kill-list entry that matches.
                        if (cp.checkDetialList.FirstOrDefault(t => t.checkName == killProcess.ProcessKey) == null)
                        {
                            cp.checkDetialList.Add(new CheckDetial()
                            {
                                checkName = killProcess.ProcessKey,
                                des = $"{killProcess.ProcessKeyName}软件在电脑中运行,检测不通过，请关闭该软件并重启客户端",
                                webdes = $"{killProcess.ProcessKeyName}软件在电脑中运行,检测不通过，请关闭该软件",
                                processKeyName = killProcess.ProcessKeyName
                            });
                        }
                        GlobalLogHelper.WriteGloablLog(grp, NowGlobalLogState.Step, $"电脑中存在非法进程,准备强杀", null, new GlobalLogParamModel("comProcess", findProcessNameStr));
                        illegalCount++;
                        // The kill result is only logged, so a failed kill still counts as an
                        // illegal process and fails the check.
                        bool issucess = AppHelper.KillProcessByCmd(killProcess.ProcessKey);
                        GlobalLogHelper.WriteGloablLog(grp, NowGlobalLogState.Step, $"强杀结束", null, new GlobalLogParamModel("issucess", issucess));

                    }
                }
                catch (Exception ex)
                {
                    LogHelper.WriteErrorLog("FindProcessNameAndEndProcess()", 5, ex);
                    GlobalLogHelper.WriteGloablLog(grp, NowGlobalLogState.E, $"FindProcessNameAndEndProcess运行出现问题", ex);
                }
            }


            // Virtual-camera entries are passed as their ProcessKey, which is a ';'-separated file
            // list. The returned keys are mapped back to their entries by exact string equality.
            List<string> virtualList = CheckList.virtualCameraList.Select(p => p.ProcessKey).ToList();
            List<string> detialVirtualList = FindDLLNameAndEndProcess(virtualList);
            if (detialVirtualList.Any())
            {
                // Each returned key adds a detail and one to illegalCount, with no duplicate
                // check. GetIllegalProcessKeyList returns a key once for each matching folder, so
                // a camera found in two folders counts twice.
                foreach (var illegalProcessKey in detialVirtualList)
                {
                    var disProcessInfo = CheckList.virtualCameraList.Where(a => a.ProcessKey == illegalProcessKey).FirstOrDefault();
                    cp.checkDetialList.Add(new CheckDetial()
                    {
                        checkName = disProcessInfo.ProcessKey,
                        des = $"{ disProcessInfo.ProcessKeyName}软件在电脑中运行,检测不通过，请关闭该软件并重启客户端",
                        webdes = $"{ disProcessInfo.ProcessKeyName}软件在电脑中运行,检测不通过，请关闭该软件",
                        processKeyName = disProcessInfo.ProcessKeyName
                    });
                    illegalCount++;
                }
            }


            if (illegalCount > 0)
            {
                cp.Reason = "存在不合法进程";
                cp.CheckState = EnumCheckState.error;
              GlobalLogHelper.WriteGloablLog(grp, NowGlobalLogState.Step, $"存在不合法进程", null, new GlobalLogParamModel("killCount", illegalCount), new GlobalLogParamModel("checkProcess", cp));
            }
            else
            {
                cp.Reason = "检测通过";
                cp.CheckState = EnumCheckState.complete;
                GlobalLogHelper.WriteGloablLog(grp, NowGlobalLogState.Step, $"存在不合法进程", null, new GlobalLogParamModel("killCount", illegalCount), new GlobalLogParamModel("checkProcess", cp));
            }
            GlobalLogHelper.WriteGloablLog(grp, NowGlobalLogState.E, $"FindProcessNameAndEndProcess运行结束");
        }

        public bool ComputerSystem()
        {
            return System.Environment.Is64BitOperatingSystem;
        }
        public bool Do()
        {
            throw new NotSupportedException();
        }


        /// <summary>
        /// 打开获取劫持驱动的虚拟摄像头进程读取进程通信结果
        /// </summary>
        public List<string> FindDLLNameAndEndProcess(List<string> names)
        {
            WriteGloablLogParam FindDLLNameAndEndProcessGlp = new WriteGloablLogParam($"RunTimeProcess.FindDLLNameAndEndProcess()");
            GlobalLogHelper.WriteGloablLog(FindDLLNameAndEndProcessGlp, NowGlobalLogState.Trace, $"FindDLLNameAndEndProcess开始加载");

            List<string> strList = new List<string>();
            List<string> detialList = new List<string>();
            GlobalLogHelper.WriteGloablLog(FindDLLNameAndEndProcessGlp, NowGlobalLogState.Step, $"通过批处理获取电脑上进程列表");
            try
            {
                TransmitItem epsc = new TransmitItem();
                string pName = string.Empty;
                string pPath = string.Empty;
                // The system's bitness picks which helper executable to start; both folder names
                // are relative paths.
                if (Environment.Is64BitOperatingSystem)
                {
                    pName = "JaltaVio.OTSClient.FPx64";
                    pPath = "OTSClientx64";
                }
                else
                {
                    pName = "JaltaVio.OTSClient.FPx86";
                    pPath = "OTSClientx86";
                }

                if (RunTimeProcess.OpenOneProcess(FindDLLNameAndEndProcessGlp, epsc, pName, pPath))
                {
                    string pData = null;
                    // Polls the memory-mapped file once a second for up to 180 tries, about three
                    // minutes, and ignores read errors. If nothing arrives in that time, pData
                    // stays null.
                    for (int i = 0; i < 180; i++)
                    {
                        try
                        {
                            pData = MemoryMappedFilesHelper.ReadMemoryFiles<string>("OTS_ProcessData");
                            if (pData != null)
                            {
                                break;
                            }
                        }
                        catch
                        {
                        }

                        Thread.Sleep(1000);
                    }
                    if (pData != null)
                    {
                        // The payload is JSON for a list of folder paths. If nothing arrived,
                        // strList stays empty, so GetIllegalProcessKeyList returns an empty list.
                        strList = pData.ToObject<List<string>>();
                    }
                    detialList = GetIllegalProcessKeyList(strList, names);
                }
            }
            catch (Exception ex)
            {
                GlobalLogHelper.WriteGloablLog(FindDLLNameAndEndProcessGlp, NowGlobalLogState.Step, $"打开获取劫持驱动的虚拟摄像头失败", ex);
            }
            // If the helper could not be started, or an exception occurred before matching, the
            // list is empty, and the caller reads that as no virtual camera found.
            return detialList;
        }

        /// <summary>
        /// Returns true only when the file exists and opening it for reading throws, for example
        /// because another process holds it exclusively. A missing file or a readable one gives
        /// false.
        /// </summary>
        public static bool IsInUse(string fileName)
        {
            bool inUse = true;
            if (System.IO.File.Exists(fileName))
            {
                StreamReader reader = null;
                try
                {
                    reader = new StreamReader(fileName);
                    reader.ReadLine();
                    inUse = false;
                }
                catch (Exception)
                {
                }
                finally
                {
                    reader?.Close();
                }
                return inUse;
            }
            return false;
        }

        /// <summary>
        /// Each entry of fileNamesList is a ';'-separated list whose first item is the executable.
        /// An entry is flagged for a folder when that executable and every listed file exist there.
        /// For "cam.exe;cam.dll" and folder C:\X, the method checks C:\X\cam.exe, then ConfirmFile
        /// checks C:\X\cam.exe and C:\X\cam.dll. An entry is added once for each matching folder,
        /// and an exception ends the scan and returns what was found so far.
        /// </summary>
        public static List<string> GetIllegalProcessKeyList(List<string> filePaths, List<string> fileNamesList)
        {

            List<string> illeagalList = new List<string>();
            try
            {
                foreach (string noInstallSoftware in fileNamesList)
                {
                    List<string> noInstallSoftwareDetailList = noInstallSoftware.Split(';').ToList();
                    string exeName = noInstallSoftwareDetailList.FirstOrDefault();
                    foreach (string filePath in filePaths)
                    {
                        if (File.Exists($"{filePath}\\{exeName}"))
                        {
                            if (ConfirmFile(noInstallSoftwareDetailList, filePath))
                            {
                                illeagalList.Add(noInstallSoftware);
                            }
                        }
                    }
                }

            }
            catch (Exception)
            {
            }
            return illeagalList;
        }

        /// <summary>
        /// Returns true only if every name exists as a file under filePath. An empty name list
        /// gives true, and the first missing file stops the loop with false.
        /// </summary>
        public static bool ConfirmFile(List<string> fileNameList, string filePath)
        {
            foreach (string fileName in fileNameList)
            {
                if (!File.Exists($"{filePath}\\{fileName}"))
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        ///     打开一个新进程
        /// </summary>
        public static bool OpenOneProcess(WriteGloablLogParam FindDLLNameAndEndProcessGlp, TransmitItem epsc, string pname, string path)
        {
            try
            {
                // A fresh GUID is stored in epsc.appId before the launch, so each start carries a
                // new ID in its argument.
                Guid guid = Guid.NewGuid();
                epsc.appId = guid;
                return OpenOneProcessNoParam(FindDLLNameAndEndProcessGlp, epsc, pname, path); //打开新进程后，进程返回数据写入内存
            }
            catch (Exception ex)
            {
                GlobalLogHelper.WriteGloablLog(FindDLLNameAndEndProcessGlp, NowGlobalLogState.Step, $"获取进程路径失败", ex);
            }
            return false;
        }

        /// <summary>
        ///     打开一个新进程
        /// </summary>
        public static bool OpenOneProcessNoParam(WriteGloablLogParam FindDLLNameAndEndProcessGlp, TransmitItem epsc, string pname, string path)
        {
            try
            {
                Process aProcess = new Process();
                // The executable is path\pname.exe. Its only command-line argument is the whole
                // TransmitItem, serialized to JSON and passed through StrToBase64.
                aProcess.StartInfo.FileName = "{0}\\{1}.exe".StrFormat(path, pname);
                aProcess.StartInfo.Arguments = epsc.ToJson().StrToBase64();
                aProcess.StartInfo.UseShellExecute = false;
                aProcess.Start();
                // True means only that Start did not throw. This method does not wait for the
                // helper; the caller polls for its output separately.
                return true;
            }
            catch (Exception ex)
            {
                GlobalLogHelper.WriteGloablLog(FindDLLNameAndEndProcessGlp, NowGlobalLogState.Step, $"获取进程路径失败", ex);
            }
            return false;
        }
    }
}
