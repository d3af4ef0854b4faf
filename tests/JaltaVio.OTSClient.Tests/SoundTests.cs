using CefSharp.WinForms;
using JaltaVio.OTSClient.AppData;
using JaltaVio.OTSClient.Business.OTSApi;
using JaltaVio.OTSClient.Business.StartRun;
using JaltaVio.OTSClient.Facade;
using JaltaVio.OTSClient.Facade.OTSService;
using JaltaVio.OTSClient.Model.Api.OTSService;
using JaltaVio.OTSClient.Model.App.AppModel;
using JaltaVio.OTSClient.OTSControls;
using JaltaVio.OTSClient.OTSControls.BrowserCode;
using JaltaVio.OTSClient.Utils;
using JaltaVio.OTSClient.Utils.Json;
using JaltaVio.OTSClient.Utils.Net;
using System;
using System.Collections.Generic;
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
    public class SoundTests
    {
        [Fact]
        public void ReUploadVoiceFile_SendsTheSavedRecordingToTheServer()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var host = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs/OTSServer/bin/Debug/net48/JaltaVio.OTSClient.StandInServer.exe");
            var server = Process.Start(new ProcessStartInfo("mono", $"\"{exe}\" {host.Split(':')[2]}") { UseShellExecute = false, RedirectStandardOutput = true });
            try
            {
                server.StandardOutput.ReadLine();
                // 学校配置（考试服务器地址与密钥），登录，开始答卷
                LoadData.LoadMangeEncryptionData();
                ManageServiceFaceBase.ServerHostList = new List<ServerHostItemModel> { new ServerHostItemModel { serverHost = host + "/", isUse = true } };
                LoadData.LoadOTSAPi();
                LoadData.LoadCheckListKeys("demo");
                AppConfigData.schoolCode = "demo";
                LoginUserInfo.userName = "stu001";
                CookiesHelper.CreateCookies();
                Assert.Equal("loginSuccess", OTSAccessManagement.login(new ParamsOTSUserLogin { name = "stu001", pass = "123456", tenant = "demo" }).data.reason);
                OTSExamBusiness.CheckStartAnswerPaperNew2(new ParamsCheckStartAnswerPaper { arrangementId = "A1002" });

                // 之前录下的音频在用户目录的 RecorderFolder 里
                var dir = Path.Combine(AppHelper.AppUserDir, "OTSClientData", "Users", "demo", "stu001", "RecorderFolder");
                Directory.CreateDirectory(dir);
                var sound = Encoding.ASCII.GetBytes("RIFF....WAVEfmt ").Concat(Enumerable.Range(0, 4000).Select(i => (byte)(i * 7))).ToArray();
                File.WriteAllBytes(Path.Combine(dir, "snd-1.mp3"), sound);

                // 页面经登记的 otsClinetFunction 发出 REUPLOADVOICEFILE，回调里取回结果
                var web = new control_OTSWebBrowser();
                web.initWebBrowser("about:blank");
                var browser = web.Controls.Find("panel1", true)[0].Controls.OfType<ChromiumWebBrowser>().Single();
                var page = (WebBrowserFunction)browser.JavascriptObjectRepository.GetObject("otsClinetFunction");
                page.sentData(Json.ToJson(new { code = "REUPLOADVOICEFILE", data = Json.ToJson(new { selectsoundId = "snd-1", questionId = "Q212" }), callBack = "cb" }));
                string script = null;
                for (var end = DateTime.Now.AddSeconds(30); script == null && DateTime.Now < end; Thread.Sleep(20))
                {
                    Application.DoEvents();
                    script = browser.Scripts.FirstOrDefault(s => s.StartsWith("window.OTS.CallBack"));
                }
                var answer = Encoding.UTF8.GetString(Convert.FromBase64String(script.Split('\'')[3])).ToJson();
                Assert.Equal(1, (int)answer.status);
                var data = ((string)answer.data).ToJson();
                Assert.Equal("snd-1", (string)data.soundId);
                Assert.Equal(1, (int)data.studentSoundRecordingQuestionAnswerTimes);
                Assert.Equal(sound, new WebClient().DownloadData(host + (string)data.url));
                web.Dispose();
            }
            finally
            {
                server.Kill();
            }
        }
    }
}
