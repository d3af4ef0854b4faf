using CefSharp.WinForms;
using JaltaVio.OTSClient.AppData;
using JaltaVio.OTSClient.AppStatic;
using JaltaVio.OTSClient.Business.CameraPlayerCode;
using JaltaVio.OTSClient.Business.OTSApi;
using JaltaVio.OTSClient.Business.StartRun;
using JaltaVio.OTSClient.Facade;
using JaltaVio.OTSClient.Facade.OTSClientManageService;
using JaltaVio.OTSClient.Model.Api.OTSService.Payment;
using JaltaVio.OTSClient.Model.SQLite.appLogDB;
using JaltaVio.OTSClient.Model.Api.OTSService;
using JaltaVio.OTSClient.Model.Api.OTSService.BaseModel;
using JaltaVio.OTSClient.Model.App.AppModel.WebBrowserModel;
using JaltaVio.OTSClient.OTSControls.BrowserCode;
using JaltaVio.OTSClient.OTSControls.BrowserCode.OTSWebBrowserModules;
using JaltaVio.OTSClient.Service;
using JaltaVio.OTSClient.Utils.Json;
using JaltaVio.OTSClient.Utils.Net;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace JaltaVio.OTSClient.Tests
{
    /// <summary>
    /// 页面桥：测试扮演页面，取浏览器登记的 otsClinetFunction，按页面的 JSON {code, param, data, callBack} 调用
    /// </summary>
    public class BridgeTests : IClassFixture<BridgeTests.ExamWindow>
    {
        /// <summary>替身服务器（空闲端口）+ 考试窗口，窗口里的浏览器加载本地页面服务的 index.html</summary>
        public class ExamWindow : IDisposable
        {
            public Process Server;
            public ChromiumWebBrowser Browser;

            public ExamWindow()
            {
                int port = FreePort.FindNextAvailableTCPPort(18600);
                var exe = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs/OTSServer/bin/Debug/net48/JaltaVio.OTSClient.StandInServer.exe"));
                Server = Process.Start(new ProcessStartInfo("mono", $"\"{exe}\" {port}") { UseShellExecute = false, RedirectStandardOutput = true });
                Server.StandardOutput.ReadLine();
                string host = "http://127.0.0.1:" + port;

                AppConfigData.schoolCode = "demo";
                ManageServiceFaceBase.ServerHostList.Clear();
                AppConfigData.otsClientLocalServerHostList = new List<string> { host };
                AppConfigData.otsClientServerHostList.Clear();
                AppConfigData.tempOtsClientServerHost = host;
                ManageServiceFaceBase.LoadServerHostList();
                LoadData.LoadAppConfigData();
                LoadData.LoadMangeEncryptionData();
                LoadData.LoadOTSAPi();
                LoadData.LoadCheckListKeys("demo");
                CameraAction.InitCamera = () => { };
                Assert.True(OTSHttpService.StartService());

                // 考试窗口在自己的界面线程上（程序的主线程），页面从别的线程调用（浏览器的 JS 线程）
                var ready = new ManualResetEvent(false);
                var ui = new Thread(() =>
                {
                    BaseForm.ClientMain = new frm_ClientMain();
                    BaseForm.ClientMain.InitWebBrowser(OTSHttpService.ServerHost + "/index.html");
                    Browser = Find(BaseForm.ClientMain);
                    // Mono 的 WindowsFormsSynchronizationContext 把 Post 都送到最先用它的线程（在测试里可能是别的测试的线程），
                    // 这里让程序投递的脚本与程序里一样回到考试窗口的界面线程
                    typeof(WebBrowserData).GetProperty("OTSMainThread", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new WindowThread(BaseForm.ClientMain));
                    ready.Set();
                    Application.Run();
                }) { IsBackground = true };  // 界面线程一直处理消息，到测试进程结束
                ui.SetApartmentState(ApartmentState.STA);
                ui.Start();
                ready.WaitOne();
            }

            static ChromiumWebBrowser Find(Control c)
            {
                return c as ChromiumWebBrowser ?? c.Controls.Cast<Control>().Select(Find).FirstOrDefault(b => b != null);
            }

            public void Dispose()
            {
                // 服务器地址回到测试配置里的那个（之后的测试不再连这台替身服务器）
                ManageServiceFaceBase.ServerHostList.Clear();
                ServerHostListService.LoadLocalServerHostList();
                Server.Kill();
            }
        }

        class WindowThread : SynchronizationContext
        {
            readonly Control window;
            public WindowThread(Control window) { this.window = window; }
            public override void Post(SendOrPostCallback d, object state) { window.BeginInvoke(d, state); }
        }

        readonly ExamWindow window;

        public BridgeTests(ExamWindow window)
        {
            this.window = window;
        }

        /// <summary>页面调用 awaitSentData，返回程序交给页面的结果</summary>
        OTSResultData<T> Page<T>(string code, object data = null)
        {
            var page = (WebBrowserFunction)window.Browser.JavascriptObjectRepository.GetObject("otsClinetFunction");
            var json = Json.ToJson(new WebBrowserSentParamModel { code = code, param = "", data = data as string ?? Json.ToJson(data ?? ""), callBack = "cb_" + code });
            var re = page.awaitSentData(json);
            return Json.ToObject<OTSResultData<T>>(re);
        }

        /// <summary>等程序发给页面的脚本出现，返回其参数（Base64 解码）</summary>
        string[] Script(string function, Func<string[], bool> match)
        {
            for (var end = DateTime.Now.AddSeconds(10); DateTime.Now < end; Thread.Sleep(50))
            {
                var found = window.Browser.Scripts.Where(s => s.StartsWith(function + "("))
                    .Select(s => Regex.Matches(s, "'([^']*)'").Cast<Match>().Select(m => Encoding.UTF8.GetString(Convert.FromBase64String(m.Groups[1].Value))).ToArray())
                    .FirstOrDefault(match);
                if (found != null) return found;
            }
            return null;
        }

        void Login(string name, string pass)
        {
            var re = Page<ResultOTSUserLogin>("LOGIN", new ParamsOTSUserLogin { name = name, pass = pass });
            Assert.Equal("loginSuccess", re.data.reason);
        }

        [Fact]
        public void Login_RightPasswordLogsIn_WrongIsRefused()
        {
            var wrong = Page<ResultOTSUserLogin>("LOGIN", new ParamsOTSUserLogin { name = "stu001", pass = "654321" });
            Assert.False(wrong.data.succeeded);
            Assert.NotEqual("loginSuccess", wrong.data.reason);

            var right = Page<ResultOTSUserLogin>("LOGIN", new ParamsOTSUserLogin { name = "stu001", pass = "123456" });
            Assert.True(right.data.succeeded);
            Assert.Equal("张三", right.data.realName);
            Assert.Contains("张三", Page<string>("GETLOCALSTUDENTSIMPLEINFORMATION").data);
            Assert.NotNull(Script("window.OTS.CallBack", a => a[0] == "cb_LOGIN" && a[1].Contains("loginSuccess")));
        }

        [Fact]
        public void Exam_StartTempSaveSubmitAndReadBack_KeepsLocalCopy()
        {
            Login("stu001", "123456");
            var check = Page<ResultCheckStartAnswerPaper>("CHECKSTARTANSWERPAPER", new ParamsCheckStartAnswerPaper { arrangementId = "A1003" });
            Assert.Equal(1, check.status);
            var start = Page<string>("STARTANSWERPAPER");
            Assert.Equal(1, start.status);
            string recordId = SessionData.Get<string>("answerPaperRecordId");
            Assert.False(string.IsNullOrEmpty(recordId));

            var answers = Json.ToJson(new { questionAnswerList = new[] { new { questionId = "Q111", content = "Q111B" }, new { questionId = "Q112", content = "Q112B" } } });
            var save = Page<string>("TEMPSAVEANSWERPAPER", new ParamsTempSaveAnswerPaper { answerPaperRecordId = recordId, arrangementId = "A1003", paperAnswerResult = answers });
            Assert.Equal(1, save.status);
            Assert.Equal(answers, Json.ToObject<ParamsTempSaveAnswerPaper>(OTSExamBusiness.GetLocalTempSaveAnswerPaper(recordId)).paperAnswerResult);

            var submit = Json.ToObject<ResultSubmitAnswerPaper>(Page<string>("SUBMITANSWERPAPER", new ParamsSubmitAnswerPaper { answerPaperRecordId = recordId, arrangementId = "A1003", paperAnswerResult = answers }).data);
            Assert.True(submit.validSubmit);
            Assert.Equal(10f, submit.currentScore);

            var details = Json.ToObject<ResultQueryAnswerPaperDetails>(Page<string>("QUERYANSWERPAPERDETAILS", new ParamsQueryAnswerPaperDetails { answerPaperRecordId = recordId }).data);
            Assert.Equal(10f, details.achievement);
            Assert.Equal("Q112B", details.paperStructures[0].questions[1].answerContent);

            // 交卷之后再暂存（页面的暂存 2 秒内只发一次）：服务器答 forciblysubmitted，页面被送回登录
            Thread.Sleep(2100);
            Assert.Contains("forciblysubmitted", Json.ToJson(Page<string>("TEMPSAVEANSWERPAPER", new ParamsTempSaveAnswerPaper { answerPaperRecordId = recordId, arrangementId = "A1003", paperAnswerResult = answers })));
            Assert.NotNull(Script("window.OTS.OtsMessageFun", a => a[0].Contains("goLogin") && a[0].Contains("强制交卷")));
        }

        [Fact]
        public void Payment_UnpaidBillStaysUnpaid()
        {
            Login("stu001", "123456");
            var qr = Page<ResultQrPaymentBill>("GETPAYMENTQR", new { arrangementIds = "A1004" });
            Assert.True(qr.data.succeeded);
            Assert.Equal("50.00", qr.data.fee);
            var result = Page<ResultPaymentOrder>("GETPAYMENTRESULT", new { payCenterOrderNo = qr.data.payCenterOrderNo });
            Assert.False(result.data.succeeded);
            Assert.Equal("未支付", result.data.message);
        }

        [Fact]
        public void SingleLoginPoll_SendsPageToLogin_WhenTheUserLogsInElsewhere()
        {
            var here = SessionData.Get<string>("userPCInfoMD5"); // 程序启动时按本机硬件信息算出
            Assert.False(string.IsNullOrEmpty(here));
            Login("stu001", "123456");
            Assert.Equal(1, Page<string>("APPHOMERUN").status);
            Assert.True(WebBrowserPoll.timer_imLive.Enabled);

            // 另一台电脑用同一账号登录
            SessionData.Set("userPCInfoMD5", "pc-elsewhere");
            OTSGetConfigData.UploadLoginInfo(new LoginUserPCInfo { userName = "stu001" }, "/log/SaveLoginInfo", true);
            SessionData.Set("userPCInfoMD5", here);

            WebBrowserPoll.ImLive();
            Assert.NotNull(Script("window.OTS.OtsMessageFun", a => a[0].Contains("goLogin") && a[0].Contains("其他设备")));
            WebBrowserPoll.timer_imLive.Stop();
        }

        [Fact]
        public void UploadFile_WindowHoldsTheScreenAgainAfterTheDialog()
        {
            // 用户在文件对话框里取消（对话框的消息循环里照样处理 Invoke）
            new Thread(() =>
            {
                Form dialog = null;
                for (var i = 0; i < 100 && dialog == null; i++, Thread.Sleep(100))
                    BaseForm.ClientMain.Invoke(new Action(() => dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal)));
                dialog?.BeginInvoke(new Action(dialog.Close));
            }) { IsBackground = true }.Start();
            Assert.Equal("上传文件失败", Page<string>("UPLOADFILE").data);
            Assert.True(BaseForm.ClientMain.setFocus);
        }
    }
}
