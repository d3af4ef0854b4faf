using JaltaVio.OTSClient.AppData;
using JaltaVio.OTSClient.Business.OTSApi;
using JaltaVio.OTSClient.Update.AutoUpdateHelper;
using JaltaVio.OTSClient.Utils.Net;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Xunit;

namespace JaltaVio.OTSClient.Tests
{
    public class UpdateTests
    {
        [Fact]
        public void NeedUpdata_ListsFileWhoseMd5DiffersButNotEqualOne()
        {
            var md5 = CommonUnitity.GetMD5HashFromFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "JaltaVio.OTSClient.Update.dll"));
            var manifest = "";
            var port = FreePort.FindNextAvailableTCPPort(56200);
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            listener.BeginGetContext(Answer, null);
            void Answer(IAsyncResult ar)
            {
                var context = listener.EndGetContext(ar);
                listener.BeginGetContext(Answer, null);
                var body = Encoding.UTF8.GetBytes(manifest);
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
            AppConfigData.updateServerUrl = $"http://127.0.0.1:{port}/AutoupdateService.json";
            string Item(string fileMd5) => $"[{{\"Path\":\"JaltaVio.OTSClient.Update._dll\",\"Url\":\"http://127.0.0.1:{port}/JaltaVio.OTSClient.Update._dll\",\"LastVer\":\"1.0\",\"Size\":1,\"FileMD5\":\"{fileMd5}\",\"NeedRestart\":true}}]";

            manifest = Item(md5);
            var au = new AutoUpdater();
            au.LoadConfig();
            Assert.False(au.needUpdata());

            manifest = Item(new string('0', 32));
            au = new AutoUpdater();
            au.LoadConfig();
            Assert.True(au.needUpdata());
            listener.Stop();
        }

        [Fact]
        public void Update_ReplacesTheChangedFileKeepingOld_AndRollBackPutsItBack()
        {
            using (var run = new ClientRun("1.0.1"))
            {
                var page = Path.Combine(run.App, "OTSClientData", "Page", "index.html");
                var v0 = File.ReadAllText(page);
                run.Put("1.0.1", "OTSClientData/Page/index.html", v0 + "<!-- 1.0.1 -->");
                var first = run.StartClient(Path.Combine(run.Dir, "home"));
                //下载、留下 .old、带启动参数重启；重启后再查一次版本已无差别，进入自检
                run.Until(() => run.Count("/VersionApi/GetUpdatePathV2") == 2 && run.Count("/config/GetConfigData") == 1);
                Assert.True(first.HasExited);
                Assert.Equal(1, run.Count("/VersionApi/UpdateCountUp"));
                Assert.Equal(v0 + "<!-- 1.0.1 -->", File.ReadAllText(page));
                Assert.Equal(v0, File.ReadAllText(page + ".old"));
                run.KillClients();

                //再一次更新中途失败（程序目录里同名的文件夹挡住了新文件，如同 Windows 上文件被占用）：RollBack 用 .old 复原已换下的文件后退出
                run.Put("1.0.1", "OTSClientData/Page/index.html", v0 + "<!-- 1.0.2 -->");
                run.Put("1.0.1", "Zblock.txt", "new");
                Directory.CreateDirectory(Path.Combine(run.App, "Zblock.txt"));
                Assert.True(run.StartClient(Path.Combine(run.Dir, "home")).WaitForExit(60000));
                run.Until(() => run.Count("/Upload/cloudu/1.0.1/OTSClientData/Page/index._html") == 2);
                Assert.Equal(v0 + "<!-- 1.0.1 -->", File.ReadAllText(page));
            }
        }

        [Fact]
        public void SkippedVersion_IsNotOfferedAgain()
        {
            using (var run = new ClientRun("1.0.0", "1.0.1"))
            {
                var page = File.ReadAllText(Path.Combine(run.App, "OTSClientData", "Page", "index.html"));
                run.Put("1.0.0", "OTSClientData/Page/index.html", page);
                run.Put("1.0.1", "OTSClientData/Page/index.html", page + "<!-- 1.0.1 -->");
                var home = Path.Combine(run.Dir, "home");
                //两条路径、当前版本无差别：停在选择界面（立即更新 / 暂不更新 / 跳过此版本），不下载也不进入自检
                run.StartClient(home);
                run.Until(() => run.Count("/Upload/cloudu/1.0.0/AutoupdateService.json") == 1);
                Thread.Sleep(3000);
                Assert.Equal(0, run.Count("/config/GetConfigData"));
                run.KillClients();

                //跳过此版本（labBtn_PassVer 所调用的）后再启动：直接进入自检，新版本不再提供。保存的文件交给子进程的数据目录
                var saved = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "OTSClientData", "SelectSchoolVersion.ots");
                OTSUnifiedVersionManagementBusiness.SetPassVersion("1.0.1");
                Directory.CreateDirectory(Path.Combine(home, "OTSClientData"));
                File.Copy(saved, Path.Combine(home, "OTSClientData", "SelectSchoolVersion.ots"));
                UnifiedVersionAppData.passVersion.Remove("1.0.1");
                OTSUnifiedVersionManagementBusiness.SaveAppDataSelectSchoolVersion();
                run.StartClient(home);
                run.Until(() => run.Count("/config/GetConfigData") == 1);
                Assert.Equal(0, run.Count("/Upload/cloudu/1.0.1/"));
            }
        }

        /// <summary>
        /// 程序（014 的输出）的一份拷贝对着替身服务器运行：更新完要重启、回滚后要退出，都会结束进程，所以在子进程里跑。
        /// 学校 cloudu 的版本按给出的顺序编号，每个版本一个升级目录 files/update/cloudu/{版本}
        /// </summary>
        class ClientRun : IDisposable
        {
            public readonly string Dir = Path.Combine(Path.GetTempPath(), "ots-update-" + Guid.NewGuid().ToString("N"));
            public string App => Path.Combine(Dir, "app");
            readonly List<string> serverLog = new List<string>();
            readonly Process server;

            public ClientRun(params string[] versions)
            {
                var repo = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../.."));
                var from = Path.Combine(repo, "JaltaVio.OTSClient/bin/Debug/net48");
                foreach (var f in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(App + f.Substring(from.Length)));
                    File.Copy(f, App + f.Substring(from.Length));
                }
                var data = JObject.Parse(File.ReadAllText(Path.Combine(repo, "stubs/OTSServer/data.json")));
                data["versions"] = new JArray(versions.Select((v, i) => new JObject { ["AppVersionManageID"] = 10 + i, ["tenant"] = "cloudu", ["version"] = v, ["folder"] = "cloudu/" + v }));
                File.WriteAllText(Path.Combine(Dir, "data.json"), data.ToString());
                var port = FreePort.FindNextAvailableTCPPort(56300);
                var config = Path.Combine(App, "JaltaVio.OTSClient.exe.config");
                File.WriteAllText(config, File.ReadAllText(config).Replace("127.0.0.1:8090", "127.0.0.1:" + port));
                server = Start(Path.Combine(repo, "stubs/OTSServer/bin/Debug/net48/JaltaVio.OTSClient.StandInServer.exe"), port + " " + Path.Combine(Dir, "data.json"), null);
                server.OutputDataReceived += (s, e) => { lock (serverLog) serverLog.Add(e.Data ?? ""); };
                server.BeginOutputReadLine();
                Until(() => Count("http://127.0.0.1:" + port) > 0);
            }

            public void Put(string version, string path, string text)
            {
                var file = Path.Combine(Dir, "files/update/cloudu", version, path);
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllText(file, text);
            }

            public Process StartClient(string dataHome) => Start(Path.Combine(App, "JaltaVio.OTSClient.exe"), "\"{'isClientLogin':true,'tenant':'cloudu'}\"", dataHome);

            static Process Start(string exe, string args, string dataHome)
            {
                var info = new ProcessStartInfo("mono", "\"" + exe + "\" " + args) { UseShellExecute = false, WorkingDirectory = Path.GetDirectoryName(exe), RedirectStandardOutput = dataHome == null };
                if (dataHome != null) info.EnvironmentVariables["XDG_DATA_HOME"] = dataHome;
                return Process.Start(info);
            }

            /// <summary>替身服务器记下的请求里含 text 的行数</summary>
            public int Count(string text)
            {
                lock (serverLog) return serverLog.Count(p => p.Contains(text));
            }

            public void Until(Func<bool> done)
            {
                for (var end = DateTime.Now.AddSeconds(180); !done() && DateTime.Now < end;) Thread.Sleep(200);
                Assert.True(done());
            }

            /// <summary>结束从这份拷贝启动的进程（重启出来的也在内）</summary>
            public void KillClients()
            {
                foreach (var d in Directory.GetDirectories("/proc"))
                {
                    int id;
                    try
                    {
                        if (int.TryParse(Path.GetFileName(d), out id) && File.ReadAllText(Path.Combine(d, "cmdline")).Contains(App + "/")) Process.GetProcessById(id).Kill();
                    }
                    catch { }
                }
            }

            public void Dispose()
            {
                KillClients();
                server.Kill();
                Thread.Sleep(500);
                try { Directory.Delete(Dir, true); } catch { }
            }
        }
    }
}
