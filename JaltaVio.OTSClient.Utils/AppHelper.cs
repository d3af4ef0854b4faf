/*
 * Static helpers for a WinForms client. They resolve paths under the startup directory, read and
 * write appSettings in the exe's config file, test whether a TCP port has a listener, and start
 * processes. They also run cmd.exe with tasklist or taskkill. GetProcessByCmd, ProcessTime_Elapsed
 * and the static fields process, cmdProcessClosed and cmdSeized work as a pair: the timer looks
 * for a tasklist read that has not finished, ends that cmd process with taskkill.exe, and sets
 * cmdSeized. From then on GetProcessByCmd returns an empty list.
 */
using JaltaVio.OTSClient.Utils.Extend;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Windows.Forms;

namespace JaltaVio.OTSClient.Utils
{
    /// <summary>
    /// 应用程序助手类
    /// </summary>
    public class AppHelper
    {
        /// <summary>
        /// Set to false just before GetProcessByCmd starts reading tasklist output and to true once
        /// the read loop ends. ProcessTime_Elapsed reads a false value, while process is set, as a
        /// read still in progress.
        /// </summary>
        public static bool cmdProcessClosed = false;

        /// <summary>
        /// Once true, GetProcessByCmd returns an empty list without starting cmd. Nothing shown
        /// sets it back to false.
        /// </summary>
        public static bool cmdSeized = false;

        /// <summary>
        /// The cmd process most recently created by GetProcessByCmd. ProcessTime_Elapsed reads its
        /// Id to end it.
        /// </summary>
        public static Process process = null;

        /// <summary>
        /// 应用程序路径
        /// </summary>
        public static string AppDir
        {
            get
            {
                return Application.StartupPath;
            }
        }

        /// <summary>
        /// 当前用户的应用数据目录
        /// </summary>
        public static string AppUserDir
        {
            get
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            }
        }

        /// <summary>
        /// 应用程序对应目录（分隔符固定为‘\’）
        /// </summary>
        /// <param name="path">相对路径</param>
        public static string MapPath(string path)
        {
            // Joins with a fixed backslash and does not normalise. For example, AppDir "C:\App"
            // and path "data\x.json" give "C:\App\data\x.json"; a path that starts with a
            // backslash gives a doubled separator.
            return $"{AppDir}\\{path}";
        }

        #region 获取Settings节点的Value
        /// <summary>
        /// 获取Settings节点的Value
        /// </summary>
        /// <param name="Ftag">节点Tag</param>
        /// <param name="key">AppSettings中的Key</param>
        public static string GetSettingsValue(string Ftag, string key)
        {
            // Refreshing the section makes the next read come from disk, so a value saved by
            // UpdateAppSettings is seen at once. Only the section named by Ftag is refreshed, but
            // the value is always read from AppSettings, and a missing key yields an empty string
            // rather than null.
            System.Configuration.ConfigurationManager.RefreshSection(Ftag);
            return System.Configuration.ConfigurationManager.AppSettings[key] ?? string.Empty;
        }
        #endregion

        #region 获取AppSettings的Value
        /// <summary>
        /// 获取AppSettings的Value
        /// </summary>
        public static string GetAppSettingsValue(string key)
        {
            return GetSettingsValue("appSettings", key);
        }
        #endregion

        #region 获取AppSettings中的Value，如果不存在就返回默认值
        /// <summary>
        /// 获取AppSettings中的Value，如果不存在就返回默认值
        /// </summary>
        public static string GetAppSettingsValue(string key, string defaultValue)
        {
            // Falls back to defaultValue in three cases: the key is missing, its value is empty,
            // or reading the config throws. For example, an absent key makes GetSettingsValue
            // return "", IsNullOrEmpty is true, and defaultValue is returned.
            string result = defaultValue;
            try
            {
                string vs = GetSettingsValue("appSettings", key);
                if (vs.IsNullOrEmpty())
                {
                    result = defaultValue;
                }
                else
                {
                    result = vs;
                }
            }
            catch
            {

            }
            return result;
        }
        #endregion

        #region UpdateAppConfig
        /// <summary>
        ///  修改配置文件 key不允许重复，取第一个
        /// </summary>
        /// <param name="key">键</param>
        /// <param name="value">值</param>
        public static bool UpdateAppSettings(string key, string value)
        {
            // Opens the running exe's own config file and throws ArgumentException when none
            // exists on disk. An absent key is added, an existing one is overwritten, and only
            // modified sections are saved. The method returns true on success; every failure
            // surfaces as an exception, never as false.
            System.Configuration.Configuration config = System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.None);
            if (!config.HasFile)
            {
                throw new ArgumentException("程序配置文件缺失！");
            }
            if (config.AppSettings.Settings[key] == null)
            {
                config.AppSettings.Settings.Add(key, value);
            }
            else
            {
                config.AppSettings.Settings[key].Value = value;
            }
            config.Save(System.Configuration.ConfigurationSaveMode.Modified);
            return true;
        }

        #endregion

        #region PortInUse
        /// <summary>
        /// To determine whether the specified port is occupied.
        /// </summary>
        internal static bool IsPortOccupedFun2(int port)
        {
            // Only active TCP listeners on any local address are checked, not UDP ports or
            // established connections. If querying them throws, the result stays false.
            bool result = false;
            try
            {
                IPEndPoint[] endPoints = IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners();
                foreach (IPEndPoint ep in endPoints)
                {
                    if (ep.Port == port)
                    {
                        result = true;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
            }

            return result;
        }
        #endregion

        /// <summary>
        /// 启动进程
        /// </summary>
        public static bool StartProcess(string filename, string[] args, bool taskkill)
        {
            // Has two modes. Normally all args are joined with commas, trimmed and wrapped in
            // double quotes as one argument, so ["a","b"] becomes "a,b" in quotes. In taskkill
            // mode args[0] is passed as-is and no window is created. Returns true once the process
            // starts, without waiting for it. Any exception, such as a bad path or an empty or
            // null args array, returns false.
            try
            {
                string arguments = "";
                if (!taskkill)
                {
                    //整体加双引号：启动参数（单引号写的 JSON）原样成为新进程的 args[0]，Mono 不再去掉其中的单引号
                    arguments = "\"" + string.Join(",", args).Trim() + "\"";
                }
                else
                {
                    arguments = args[0];
                }
                Process t = new System.Diagnostics.Process();
                System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo(filename, arguments);
                t.StartInfo = startInfo;
                t.StartInfo.UseShellExecute = false;
                if (taskkill)
                {
                    t.StartInfo.CreateNoWindow = true;
                }
                t.Start();

                return true;
            }
            catch (Exception ex)
            {
            }

            return false;
        }

        /// <summary>
        /// Appending "&amp;exit" makes cmd close after the command. ReadToEnd therefore returns
        /// only when cmd exits, and WaitForExit follows. The collected output is not returned.
        /// </summary>
        public static void runCmd(string strInput)
        {
            Process p = new Process();
            p.StartInfo.FileName = "cmd.exe";
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.RedirectStandardInput = true;
            p.StartInfo.RedirectStandardOutput = true;
            p.StartInfo.RedirectStandardError = true;
            p.StartInfo.CreateNoWindow = true;
            p.Start();

            //向cmd窗口写入命令
            p.StandardInput.WriteLine(strInput + "&exit");
            p.StandardInput.AutoFlush = true;
            string output = p.StandardOutput.ReadToEnd();  //输出cmd窗口的命令
            p.WaitForExit();
            p.Close();
        }


        private static void InitCmdProcessTimer()
        {
            // Fires every 5.5 s with AutoReset on. The handler closes the timer the first time it
            // acts, so it ends at most one cmd process.
            System.Timers.Timer processTime = new System.Timers.Timer();
            processTime.Elapsed += new System.Timers.ElapsedEventHandler(ProcessTime_Elapsed);
            processTime.AutoReset = true;
            processTime.Enabled = true;
            processTime.Interval = 5500;
            processTime.Start();
        }

        private static void ProcessTime_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Acts only while a GetProcessByCmd read is unfinished. The timer is closed first.
            // Then taskkill.exe from the app directory gets the single raw argument " /PID 1234
            // /F" for process id 1234, and cmdSeized is set so later GetProcessByCmd calls skip
            // cmd entirely.
            if (!cmdProcessClosed && process != null)
            {
                (sender as System.Timers.Timer).Close();
                AppHelper.StartProcess(string.Format("{0}{1}", AppDir, "\\taskkill.exe"), new[] { string.Format("{0} /F", " /PID " + process.Id.ToString()) }, true);
                cmdSeized = true; //避免一直刷新
            }
        }
        /// <summary>
        /// 利用tasklist获取电脑的所有进程
        /// </summary>
        public static List<string> GetProcessByCmd(string monitorSys)
        {
            #region 日志全局开启模式
            var glp = new GlobalLog.WriteGloablLogParam($"{nameof(AppHelper)}.{nameof(AppHelper.GetProcessByCmd)}()");
            GlobalLog.GlobalLogHelper.WriteGloablLog(glp, 
                GlobalLog.NowGlobalLogState.启动,
                $"{nameof(AppHelper)}.{nameof(AppHelper.GetProcessByCmd)}()开始加载");
            #endregion
            List<string> resultList = new List<string>();
            // After the timer has ended a cmd process, every later call returns an empty list at
            // once.
            if (cmdSeized)
            {
                #region 日志全局开启模式
                GlobalLog.GlobalLogHelper.WriteGloablLog(glp, 
                    GlobalLog.NowGlobalLogState.结束,
                    $"{nameof(AppHelper.cmdSeized)}=true 返回{nameof(resultList)}",
                    null,
                    new GlobalLog.GlobalLogParamModel(nameof(resultList), resultList));
                #endregion
                return resultList;
            }
            try
            {
                // Stored in the static field so ProcessTime_Elapsed can find and end it.
                process = new System.Diagnostics.Process();
                ProcessStartInfo processStartInfo = new ProcessStartInfo();
                processStartInfo.UseShellExecute = false;
                processStartInfo.RedirectStandardInput = true;
                processStartInfo.RedirectStandardError = true;
                processStartInfo.RedirectStandardOutput = true;
                processStartInfo.CreateNoWindow = true;
                processStartInfo.FileName = "cmd.exe";
                process.StartInfo = processStartInfo;
                process.Start();
                process.StandardInput.AutoFlush = true;
                // With "&&", exit runs only if tasklist succeeds. WaitForExit(2000) waits at most
                // 2 s, and the reads below proceed either way, blocking until output arrives or
                // the stream ends.
                process.StandardInput.WriteLine("tasklist &&exit");
                process.WaitForExit(2000);
                System.IO.StreamReader reader = process.StandardOutput;

                // The first output line is read and dropped. Every later line is trimmed and added
                // until the stream ends.
                string line = reader.ReadLine();
                cmdProcessClosed = false;
                while (!reader.EndOfStream)
                {
                    line = reader.ReadLine();
                    resultList.Add(line.Trim());
                }
                cmdProcessClosed = true;
                #region 日志全局开启模式
                GlobalLog.GlobalLogHelper.WriteGloablLog(glp, 
                    GlobalLog.NowGlobalLogState.结束,
                    $"利用tasklist获取电脑的所有进程",
                    null,
                    new GlobalLog.GlobalLogParamModel(nameof(process), process));
                #endregion
                // On an exception the lines collected so far are returned.
                reader.Close();
                process.Close();
            }
            catch (Exception exc)
            {
                #region 日志全局开启模式
                GlobalLog.GlobalLogHelper.WriteGloablLog(glp, 
                    GlobalLog.NowGlobalLogState.结束, 
                    $"GetProcessByCmd获取进程出现问题",
                    exc);
                #endregion
            }
            return resultList;
        }
        /// <summary>
        /// 杀掉当前同名的进程
        /// </summary>
        public static bool KillProcessByCmd(string processName)
        {
            #region 日志全局开启模式
            var glp = new GlobalLog.WriteGloablLogParam($"{nameof(AppHelper)}.{nameof(AppHelper.KillProcessByCmd)}()");
            GlobalLog.GlobalLogHelper.WriteGloablLog(glp, 
                GlobalLog.NowGlobalLogState.启动, 
                $"{nameof(AppHelper)}.{nameof(AppHelper.KillProcessByCmd)}()开始加载");
            #endregion
            try
            {
                #region 优化进程方式
                Process process = new System.Diagnostics.Process();
                ProcessStartInfo processStartInfo = new ProcessStartInfo();
                processStartInfo.UseShellExecute = false;
                processStartInfo.RedirectStandardInput = true;
                processStartInfo.RedirectStandardError = true;
                processStartInfo.RedirectStandardOutput = true;
                processStartInfo.CreateNoWindow = true;
                processStartInfo.FileName = "cmd.exe";
                process.StartInfo = processStartInfo;
                process.Start();
                process.StandardInput.AutoFlush = true;
                // Strips double quotes, percent signs and line breaks, then quotes the name with
                // ".exe" added. For example, "app" becomes "app.exe" in quotes, so the command is
                // taskkill -f -t -im "app.exe" &&exit, which force-ends every process with that
                // image name and its child processes. A null name yields ".exe".
                string safeName = (processName ?? "").Replace("\"", "").Replace("%", "").Replace("\r", "").Replace("\n", "");
                processName = $"\"{safeName}{".exe"}\"";
                process.StandardInput.WriteLine($"taskkill -f -t -im {processName} {" &&exit"}");
                process.WaitForExit(1000);
                #region 日志全局开启模式
                GlobalLog.GlobalLogHelper.WriteGloablLog(glp, 
                    GlobalLog.NowGlobalLogState.结束,
                    $"强杀进程结束", 
                    null,
                    new GlobalLog.GlobalLogParamModel(nameof(process), process));
                #endregion
                process.Close();
                #endregion
                // Returns true once the command has been written and up to 1 s has passed,
                // whatever taskkill reports. false means cmd itself could not be started or
                // driven.
                return true;
            }
            catch (Exception exc)
            {
                #region 日志全局开启模式
                GlobalLog.GlobalLogHelper.WriteGloablLog(glp, 
                    GlobalLog.NowGlobalLogState.结束,
                    $"强杀进程出现问题",
                    exc);
                #endregion
                return false;
            }
        }

        /// <summary>
        /// 启动ie
        /// 要设置快速白名单
        /// </summary>
        public static void StartVcRuntimeProcess(string iepath, string url)
        {
            try
            {
                // Starts iepath with url as its raw argument line, with no window, and does not
                // wait. Close only releases the handle, so the started process keeps running.
                // Errors are swallowed.
                System.Diagnostics.Process vcprocess = new System.Diagnostics.Process();
                System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo();
                startInfo.UseShellExecute = false;
                startInfo.CreateNoWindow = true;
                startInfo.Arguments = url;
                startInfo.FileName = iepath;
                vcprocess.StartInfo = startInfo;
                vcprocess.Start();
                vcprocess.Close();
            }
            catch (Exception ex)
            {
            }
        }
    }
}
