using JaltaVio.OTSClient.AppData;
using JaltaVio.OTSClient.Business.StartRun;
using JaltaVio.OTSClient.Facade;
using JaltaVio.OTSClient.Model.App.AppModel;
using JaltaVio.OTSClient.OTSForm;
using JaltaVio.OTSClient.Utils;
using JaltaVio.OTSClient.Utils.Json;
using JaltaVio.OTSClient.Utils.Net;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace JaltaVio.OTSClient.Tests
{
    public class LogTests
    {
        [Fact]
        public void UploadErrorLog_SendsTheLoggedErrorOnce_DeletesItWhenTheServerTookIt_KeepsItWhenRefused()
        {
            var dir = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs/OTSServer/bin/Debug/net48"));
            var port = FreePort.FindNextAvailableTCPPort(56300);
            var lines = new BlockingCollection<string>();
            var hosts = ManageServiceFaceBase.ServerHostList;
            using (var server = Process.Start(new ProcessStartInfo("mono", $"JaltaVio.OTSClient.StandInServer.exe {port}") { WorkingDirectory = dir, UseShellExecute = false, RedirectStandardOutput = true }))
            try
            {
                server.OutputDataReceived += (s, e) => { if (e.Data != null) lines.Add(e.Data); };
                server.BeginOutputReadLine();
                Func<string, string> next = what => { string l; while (lines.TryTake(out l, 60000) && !l.Contains(what)) { } return l; };
                Assert.NotNull(next("服务器替身已启动"));
                LoadData.LoadOTSAPi();
                ManageServiceFaceBase.ServerHostList = new List<ServerHostItemModel> { new ServerHostItemModel { serverHost = $"http://127.0.0.1:{port}/", isLocal = true, isDefault = true, isUse = true } };

                var marker = Guid.NewGuid().ToString();
                LogHelper.WriteErrorLog("LogTests", 8, new Exception(marker), "", true);
                Func<bool> kept = () => LogHelper.ReadLog().Rows.Cast<DataRow>().Any(r => r["logInfo"].ToString().Contains(marker));
                for (var i = 0; i < 100 && !kept(); i++) Thread.Sleep(100);

                AppConfigData.schoolCode = "noschool";
                frm_FirstRunTimeCheck.UploadErrorLog();
                Assert.Contains("State=-1", next("SaveAllLogData"));
                Thread.Sleep(1000);
                Assert.True(kept());

                AppConfigData.schoolCode = "demo";
                frm_FirstRunTimeCheck.UploadErrorLog();
                Assert.Contains("State=1", next("SaveAllLogData"));
                for (var i = 0; i < 100 && kept(); i++) Thread.Sleep(100);
                Assert.False(kept());
                frm_FirstRunTimeCheck.UploadErrorLog();
                Assert.NotNull(next("SaveAllLogData"));
                Assert.Single(File.ReadLines(Path.Combine(dir, "store", "all-log.jsonl")).Where(l => l.Contains(marker)));
            }
            finally
            {
                ManageServiceFaceBase.ServerHostList = hosts;
                server.Kill();
            }
        }

        [Fact]
        public void RestartArgument_ReadBackByMain_GivesTheSameClientStartParm_AndEndsTheOldProcess()
        {
            var old = Process.Start(new ProcessStartInfo("sleep", "60") { UseShellExecute = false }); // 重新启动前的程序
            var parm = new ClientStartParmModel { pid = old.Id, tenant = "demo", arrangementId = "A1001", accountType = "stu", st = Guid.NewGuid().ToString("N"), airborne = "JSESSIONID=abc; route=r 1" };
            // restartApp 随后 Environment.Exit，测试里走它的两步：单引号写的 JSON 作参数，经 AppHelper.StartProcess 再启动程序
            var exe = typeof(frm_FirstMain).Assembly.Location;
            Assert.True(AppHelper.StartProcess(exe, new[] { parm.ToJson().Replace("\"", "'") }, false));
            string[] args = null;
            for (var i = 0; i < 100 && args == null; i++, Thread.Sleep(50))
                foreach (var proc in Directory.GetDirectories("/proc").Where(d => Path.GetFileName(d).All(char.IsDigit)))
                {
                    string[] cmd;
                    try { cmd = File.ReadAllText(proc + "/cmdline").TrimEnd('\0').Split('\0'); } catch { continue; }
                    var at = Array.FindIndex(cmd, c => c.EndsWith("JaltaVio.OTSClient.exe"));
                    if (at < 0 || !cmd.Any(c => c.Contains(parm.st))) continue;
                    args = cmd.Skip(at + 1).ToArray();
                    Process.GetProcessById(int.Parse(Path.GetFileName(proc))).Kill();
                }
            Assert.NotNull(args);

            // 新进程的 Main 拿到的就是这些参数：在本进程里运行 Main，读回启动参数后结束它的消息循环
            foreach (var f in Application.OpenForms.OfType<frm_AppStartBaseForm>().ToList()) f.Dispose();
            AppConfigData.ClientStartParm = new ClientStartParmModel();
            var main = new Thread(() => { try { typeof(frm_FirstMain).Assembly.EntryPoint.Invoke(null, new object[] { args }); } catch { } }) { IsBackground = true };
            main.SetApartmentState(ApartmentState.STA);
            main.Start();
            frm_AppStartBaseForm shown = null;
            for (var i = 0; i < 300 && shown == null && main.IsAlive; i++, Thread.Sleep(100)) shown = Application.OpenForms.OfType<frm_AppStartBaseForm>().FirstOrDefault();
            shown?.Invoke(new Action(() => { shown.Dispose(); Application.ExitThread(); }));
            Assert.True(main.Join(30000));
            Assert.Equal(parm.ToJson(), AppConfigData.ClientStartParm.ToJson());
            Assert.True(old.WaitForExit(5000));
        }
    }
}
