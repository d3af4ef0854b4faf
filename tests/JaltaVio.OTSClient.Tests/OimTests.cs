using CefSharp.WinForms;
using JaltaVio.OIM.SDK.Client.Data;
using JaltaVio.OIM.SDK.Client.Facade;
using JaltaVio.OTSClient.AppData;
using JaltaVio.OTSClient.Business.StartRun;
using JaltaVio.OTSClient.Facade;
using JaltaVio.OTSClient.OTSControls;
using JaltaVio.OTSClient.OTSControls.BrowserCode;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace JaltaVio.OTSClient.Tests
{
    public class OimTests
    {
        /// <summary>
        /// 服务器替身的数据里有给 stu001 的消息（另加一条踢出考场的命令）；像页面那样经 otsClinetFunction 登录、开考，读程序发给页面的脚本
        /// </summary>
        [Fact]
        public void MessagesOfBoundFiltersPopUpOnceAndAreReadOnTheServer_KickUserSendsThePageToLogin()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var dir = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs/OTSServer/bin/Debug/net48"));
            var data = JObject.Parse(File.ReadAllText(Path.Combine(dir, "data.json")));
            ((JArray)data["oim"]["messages"]).Add(JObject.FromObject(new { id = Guid.NewGuid(), tenant = "DEMO", filterKey = "APM_{answerPaperRecordId}", arrangementId = "A1001", messageType = "SystemCommand", command = "kickUser", sentUserName = "teacher01", needReceipt = true }));
            File.WriteAllText(Path.Combine(dir, "data-oimtests.json"), data.ToString());
            var server = Process.Start(new ProcessStartInfo("mono", $"JaltaVio.OTSClient.StandInServer.exe {port} data-oimtests.json") { WorkingDirectory = dir, UseShellExecute = false, RedirectStandardOutput = true });
            server.BeginOutputReadLine();
            var host = $"http://127.0.0.1:{port}/";
            var context = SynchronizationContext.Current;
            try
            {
                for (var i = 0; i < 50 && !Answers(host); i++) Thread.Sleep(100);
                // 自检的“加载配置”：学校 demo 的配置（IsUseOim、OimServerHost）来自管理服务器
                AppConfigData.schoolCode = "demo";
                AppConfigData.otsClientServerHostList.Clear();
                AppConfigData.otsClientServerHostList.Add(host);
                AppConfigData.tempOtsClientServerHost = host;
                ManageServiceFaceBase.LoadServerHostList();
                LoadData.LoadMangeEncryptionData();
                LoadData.LoadOTSAPi();
                LoadData.LoadCheckListKeys("demo");
                Business.CameraPlayerCode.CameraAction.InitCamera = () => { };
                // 程序发给页面的脚本经 WebBrowserData.OTSMainThread 投递：这里投到线程池，不去转别的测试留在本线程消息队列里的窗体
                WindowsFormsSynchronizationContext.AutoInstall = false;
                SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
                var control = new control_OTSWebBrowser();
                WindowsFormsSynchronizationContext.AutoInstall = true;
                control.initWebBrowser(host);
                var browser = control.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).OfType<ChromiumWebBrowser>().Single();
                var page = (WebBrowserFunction)browser.JavascriptObjectRepository.GetObject("otsClinetFunction");
                Action<string, string> send = (code, param) => page.awaitSentData(JsonConvert.SerializeObject(new { code, data = param }));
                // 页面收到的脚本中调用 function 的（OIM 每 2 秒取一次），参数已解码
                Func<string, string[]> calls = function =>
                {
                    Thread.Sleep(6000);
                    return browser.Scripts.Where(s => s.StartsWith(function + "(")).Select(s => Encoding.UTF8.GetString(Convert.FromBase64String(s.Split('\'')[1]))).ToArray();
                };

                send("APPLOGINRUN", "");
                send("LOGIN", "{\"name\":\"stu001\",\"pass\":\"123456\",\"tenant\":\"demo\"}");
                var pops = calls("window.OTS.OtsPopPro");
                Assert.Single(pops, "张三同学：请于考试开始前完成设备检测。");
                Assert.DoesNotContain("高等数学期末考试将按时开始，请勿迟到。", pops);
                OimMessageData.messageList.Clear();
                var onServer = ClientMessage.HistoryMessages().reDataObject;
                Assert.True(onServer.Single(m => m.filterKey == "UM_stu001").isRead);
                Assert.DoesNotContain(onServer, m => m.filterKey == "AM_A1001");

                // 换页签（T1 后 2 秒内换到 T2）：这次不绑定，再取 T2 时绑定 T2 的安排
                send("QUERYSTUDENTARRANGEMENTLISTBYTYPEIDANDCOURSECODE", "{\"activitytypeid\":\"T1\"}");
                send("QUERYSTUDENTARRANGEMENTLISTBYTYPEIDANDCOURSECODE", "{\"activitytypeid\":\"T2\"}");
                Thread.Sleep(2100);
                send("QUERYSTUDENTARRANGEMENTLISTBYTYPEIDANDCOURSECODE", "{\"activitytypeid\":\"T2\"}");
                var filters = ClientFilter.GetFilterKeyList(new JaltaVio.OIM.SDK.Client.Model.ParamModel.BindFilterModel()).reDataObject;
                Assert.Contains("AM_A1003", filters);
                Assert.DoesNotContain("AM_A1001", filters);

                send("CHECKSTARTANSWERPAPER", "{\"arrangementId\":\"A1001\"}");
                send("NOWPAGE", "EXAM");
                Assert.Single(calls("window.OTS.OtsMessageFun").Select(JObject.Parse), m => (string)m["go"] == "goLogin" && ((string)m["msg"]).Contains("移出考场"));
                send("NOWPAGE", "LOGIN");
            }
            finally
            {
                // 替身服务器随测试结束：程序不再取消息，也不再有 OIM 服务器
                SynchronizationContext.SetSynchronizationContext(context);
                ClientMessage.StopAtuoGetMessage();
                OimClientConfig.ServerHost = "";
                ManageServiceFaceBase.ServerHostList.RemoveAll(h => h.serverHost == host);
                AppConfigData.otsClientServerHostList.Clear();
                AppConfigData.tempOtsClientServerHost = AppConfigData.otsClientServerHost = "";
                server.Kill();
            }
        }

        static bool Answers(string host)
        {
            try { new WebClient().DownloadString(host); return true; } catch { return false; }
        }
    }
}
