using CefSharp.WinForms;
using JaltaVio.OTSClient.AppData;
using JaltaVio.OTSClient.Assist.Business.FDBusiness;
using JaltaVio.OTSClient.Business.CameraPlayerCode;
using JaltaVio.OTSClient.Business.StartRun;
using JaltaVio.OTSClient.Facade;
using JaltaVio.OTSClient.Model.Api.OTSService;
using JaltaVio.OTSClient.OTSControls.BrowserCode.OTSWebBrowserModules;
using JaltaVio.OTSClient.Model.Api.OTSService.BaseModel;
using JaltaVio.OTSClient.Model.App.AppModel;
using JaltaVio.OTSClient.OTSControls;
using JaltaVio.OTSClient.OTSControls.BrowserCode;
using JaltaVio.OTSClient.OTSControls.CameraPlayerCode;
using JaltaVio.OTSClient.Utils.Json;
using JaltaVio.OTSClient.Utils.Net;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace JaltaVio.OTSClient.Tests
{
    /// <summary>
    /// 摄像头：考试窗口的浏览器控件、登录后建好的摄像头（替身设备），页面经 otsClinetFunction 下命令，回页面的脚本留在浏览器替身里
    /// </summary>
    public class CameraTests : IClassFixture<CameraTests.StandInServer>
    {
        /// <summary>
        /// 服务器替身（从它的构建输出启动，空闲端口）；程序的管理服务器列表指向它，按它的配置加载；助手程序的人脸检测循环在本进程的线程上跑
        /// </summary>
        public class StandInServer : IDisposable
        {
            public readonly string Host;
            readonly Process server;

            public StandInServer()
            {
                var port = FreePort.FindNextAvailableTCPPort(18700);
                Host = "http://127.0.0.1:" + port;
                var exe = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs/OTSServer/bin/Debug/net48/JaltaVio.OTSClient.StandInServer.exe"));
                // xunit 建的应用程序域的 ApplicationBase 末尾没有 /，程序按 exe 目录（以 / 结尾）拼路径（temp/、ffmpeg.exe）
                var setup = (AppDomainSetup)typeof(AppDomain).GetProperty("SetupInformationNoCopy", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(AppDomain.CurrentDomain);
                setup.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') + "/";
                server = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" " + port) { UseShellExecute = false, RedirectStandardOutput = true });
                server.BeginOutputReadLine();
                Assert.True(SpinWait.SpinUntil(() => { try { new WebClient().DownloadString(Host + "/"); return true; } catch { return false; } }, 20000));
                // 主程序启动时写下自己的 pid（助手程序读它）；Mono 下命名内存文件不跨进程，FDx64 的检测循环在本进程的线程上跑
                LoadData.LoadAppConfigData();
                new Thread(() => ProcessDetectFace.StartDetect("")) { IsBackground = true }.Start();
            }

            public void Dispose()
            {
                // 摄像头的人脸检测循环（StartProcessCheckFace 的两个任务）在程序进程里一直跑；Mono 卸载测试的应用程序域时会等住它们，
                // 所以拿走它们读的摄像头和检测配置，让它们在循环外的那一句上结束，再放回来
                var config = AppConfigData.FaceDetectConfig;
                CameraCheckFace.IsFaceDetect = true;
                CameraData.OTSCameraPlayer = null;
                AppConfigData.FaceDetectConfig = null;
                Thread.Sleep(3000);
                AppConfigData.FaceDetectConfig = config;
                server.Kill();
            }
        }

        readonly StandInServer standIn;

        public CameraTests(StandInServer standIn)
        {
            this.standIn = standIn;
        }

        static void DoEvents(int ms)
        {
            for (var end = DateTime.Now.AddMilliseconds(ms); DateTime.Now < end; Thread.Sleep(20)) Application.DoEvents();
        }

        static bool Until(Func<bool> done, int ms)
        {
            for (var end = DateTime.Now.AddMilliseconds(ms); DateTime.Now < end; Thread.Sleep(20))
            {
                Application.DoEvents();
                if (done()) return true;
            }
            return false;
        }

        ChromiumWebBrowser chrome;
        WebBrowserFunction page;

        /// <summary>
        /// 考试窗口里的浏览器控件；登录后（GetSingleUserConfig）调 CameraAction.InitCamera 建摄像头，如程序所为
        /// </summary>
        void ExamWindow(string cameraVersion, bool login = false)
        {
            // 别的测试留下的窗体（版本检查之后的自检、考试窗口）先走完排队的消息再关掉，免得它们中途换掉考试窗口的浏览器
            DoEvents(500);
            foreach (var form in Application.OpenForms.Cast<Form>().ToList()) form.Dispose();
            var web = new control_OTSWebBrowser();
            web.initWebBrowser("about:blank");
            chrome = web.Controls.Find("panel1", true)[0].Controls.OfType<ChromiumWebBrowser>().Single();
            page = (WebBrowserFunction)chrome.JavascriptObjectRepository.GetObject("otsClinetFunction");
            CameraAction.InitCamera = web.InitCamera;
            if (login)
            {
                // 自检的“加载配置”一步：学校 demo 的配置取自服务器替身
                AppConfigData.schoolCode = "demo";
                ManageServiceFaceBase.ServerHostList = new List<ServerHostItemModel> { new ServerHostItemModel { serverHost = standIn.Host + "/", isLocal = true, isUse = true, isDefault = true } };
                LoadData.LoadMangeEncryptionData();
                LoadData.LoadOTSAPi();
                LoadData.LoadCheckListKeys("demo");
                LoadData.LoadCameraData();
                SessionConfigInfoData.Set("useCameraVersion", cameraVersion);
                Send("LOGIN", "{\"name\":\"stu001\",\"pass\":\"123456\"}", "login");
                Assert.True(Until(() => CallBacks("login").Any(), 10000));
                Assert.Contains("loginSuccess", CallBacks("login").Single());
            }
            else
            {
                SessionConfigInfoData.Set("useCameraVersion", cameraVersion);
                CameraAction.InitCamera();
            }
            Assert.True(Until(() => WebBrowserData.OTSCameraPlayer != null && web.Contains((Control)WebBrowserData.OTSCameraPlayer), 3000));
            Send("NOWPAGE", "exam");
            Send("GETVIDEOLIST", "");
            Send("SELECTVIDEO", "{\"selectIndex\":0}");
            Assert.True(Until(() => WebBrowserData.OTSCameraPlayer.GetCurrentVideoFrame() != null, 3000));
        }

        void Send(string code, string data, string callBack = "", object param = null)
        {
            page.sentData(Json.ToJson(new { code, data, callBack, param }));
            DoEvents(code == "GETVIDEOLIST" ? 1300 : 200);
        }

        /// <summary>
        /// 页面收到的 window.OTS.CallBack(回调名, 数据) 中回调名为 callBack 的数据（参数是 base64）
        /// </summary>
        List<string> CallBacks(string callBack)
        {
            return chrome.Scripts.Select(s => Regex.Match(s, @"^window\.OTS\.CallBack\('([^']*)','([^']*)'\)$"))
                .Where(m => m.Success && Decode(m.Groups[1].Value) == callBack).Select(m => Decode(m.Groups[2].Value)).ToList();
        }

        List<string> Messages()
        {
            return chrome.Scripts.Select(s => Regex.Match(s, @"^window\.OTS\.OtsMessage\('([^']*)'\)$")).Where(m => m.Success).Select(m => Decode(m.Groups[1].Value)).ToList();
        }

        static string Decode(string b64) => Encoding.UTF8.GetString(Convert.FromBase64String(b64));

        [Fact]
        public void TakePhoto_ComesBackToThePageAsAJpegOfTheRequestedSize()
        {
            foreach (var version in new[] { "v1", "v2" })
            {
                SessionConfigInfoData.Set("carame_takePhotoSize", "200,150");
                LoadData.LoadCameraData();
                ExamWindow(version);
                // 页面给出摄像头在页面上的位置（96 DPI 时照搬）
                Send("GETCAMERARECTANGLE", "", "", new { Left = 10, Top = 20, Width = 240, Height = 180 });
                Assert.Equal(new Rectangle(10, 20, 240, 180), ((Control)WebBrowserData.OTSCameraPlayer).Bounds);
                Send("TAKEPHOTO", "", "photo");
                Assert.True(Until(() => CallBacks("photo").Any(p => p.Contains("\"status\":1") && p.Length > 1000), 3000), version);
                var photo = Json.ToObject<OTSResultData<string>>(CallBacks("photo").Last());
                using (var image = Image.FromStream(new MemoryStream(Convert.FromBase64String(photo.data))))
                {
                    Assert.Equal(ImageFormat.Jpeg, image.RawFormat);
                    Assert.Equal(new Size(200, 150), image.Size);
                }
                Send("HIDECAMERA", "");
                Assert.Equal(Size.Empty, ((Control)WebBrowserData.OTSCameraPlayer).Size);
                WebBrowserData.OTSCameraPlayer.CloseCamera();
            }
        }

        /// <summary>
        /// 替身摄像头的画面换成画着 n 张脸（标记色椭圆）的图片
        /// </summary>
        static void Faces(int n)
        {
            var file = Path.Combine(Path.GetTempPath(), "ots-camera-" + n + ".png");
            using (var frame = new Bitmap(640, 480))
            {
                using (var g = Graphics.FromImage(frame))
                {
                    g.Clear(Color.SlateGray);
                    for (var i = 0; i < n; i++) g.FillEllipse(new SolidBrush(Color.FromArgb(230, 180, 140)), 80 + 300 * i, 100, 180, 240);
                }
                frame.Save(file, ImageFormat.Png);
            }
            Environment.SetEnvironmentVariable("OTS_STANDIN_CAMERA_IMAGE", file);
        }

        [Fact]
        public void FacesInTheFrame_RaiseHaveNoFaceAfterItsWait_HaveFace_AndHaveManyFace()
        {
            SessionConfigInfoData.Set("HaveNoFaceCheck", true);
            Faces(1);
            ExamWindow("v2");
            var raised = new List<string>();
            var camera = WebBrowserData.OTSCameraPlayer;
            ((control_OTSCameraPlayerV2)camera).HaveFaceData += (s, fd) => raised.Add("face" + fd.FaceCount);
            camera.HaveManyFaceData += (s, fd) => raised.Add("many");
            camera.HaveNoFaceData += (s, fd) => raised.Add("none");
            try
            {
                Assert.True(Until(() => raised.Contains("face1"), 15000), string.Join(",", raised));
                Faces(2);
                Assert.True(Until(() => raised.Contains("many"), 15000), string.Join(",", raised));
                Assert.Contains("画面中出现多个人,请回避!", Messages());
                Faces(0);
                Assert.True(Until(() => raised.Contains("face0"), 15000), string.Join(",", raised));
                DoEvents(2500);
                Assert.DoesNotContain("none", raised);
                // 服务器时钟走过无人提示的等待时间（默认 5 分钟）
                AppConfigData.globalDateTime = AppConfigData.globalDateTime.AddMinutes(6);
                Assert.True(Until(() => raised.Contains("none"), 15000), string.Join(",", raised));
                Assert.Contains("画面中没有识别到人!", Messages());
            }
            finally
            {
                Environment.SetEnvironmentVariable("OTS_STANDIN_CAMERA_IMAGE", null);
                SessionConfigInfoData.Set("HaveNoFaceCheck", false);
                camera.CloseCamera();
            }
        }

        [Fact]
        public void Recording_MakesAVideoWithFFmpegAndUploadsIt()
        {
            foreach (var version in new[] { "v1", "v2" })
            {
                ExamWindow(version, true);
                Send("STARTREC", "");
                DoEvents(2000);
                // 录像完成后程序在界面线程上同步上传（PUT）；Mono 的 HttpWebRequest 写请求时有的续作排回界面线程的同步上下文，
                // 而界面线程正等着写完，偶尔就此卡住（Windows 上不会）。这一段测试线程用基础的同步上下文，上传在线程池上进行
                var ui = SynchronizationContext.Current;
                SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
                try
                {
                    Send("STOPREC", Json.ToJson(new ParamsFaceCorpuscle { type = 1 }), "rec");
                    Assert.True(Until(() => CallBacks("rec").Any(), 60000), version);
                }
                finally
                {
                    SynchronizationContext.SetSynchronizationContext(ui);
                }
                // 视频 PUT 到服务器给的地址，页面拿到 sourceId
                var rec = Json.ToObject<ParamsFaceCorpuscle>(Json.ToObject<OTSResultData<string>>(CallBacks("rec").Single()).data);
                Assert.False(string.IsNullOrEmpty(rec.sourceId), version);
                var video = new WebClient().DownloadData(standIn.Host + "/store/upload/" + rec.sourceId + ".mp4");
                Assert.Equal("ftyp", Encoding.ASCII.GetString(video, 4, 4));
                WebBrowserData.OTSCameraPlayer.CloseCamera();
            }
        }

        [Fact]
        public void RandomPhotos_AreTakenAtTheScheduledTimesAndComparedByTheServer()
        {
            // 替身摄像头前坐着本人：stu001 的基础照片（160×120）里的脸、眼、嘴放大到 640×480（脸稍方些，检测置信度才过 90）
            var file = Path.Combine(Path.GetTempPath(), "ots-camera-stu001.png");
            using (var frame = new Bitmap(640, 480))
            {
                using (var g = Graphics.FromImage(frame))
                using (var face = new SolidBrush(Color.FromArgb(230, 180, 140)))
                using (var dark = new SolidBrush(Color.FromArgb(40, 30, 30)))
                {
                    g.Clear(Color.FromArgb(200, 210, 220));
                    g.FillEllipse(face, 136, 60, 272, 360);
                    g.FillRectangle(face, 156, 87, 232, 306);
                    g.FillEllipse(dark, 192, 180, 48, 32);
                    g.FillEllipse(dark, 304, 180, 48, 32);
                    g.FillRectangle(dark, 224, 328, 96, 20);
                }
                frame.Save(file, ImageFormat.Png);
            }
            Environment.SetEnvironmentVariable("OTS_STANDIN_CAMERA_IMAGE", file);
            try
            {
                ExamWindow("v1", true);
                // 开考时 ExamTakePhoto 排好的抽拍时间（考试开始后的毫秒数）：一张马上到，一张一小时后
                TakePhotoData.takePhotoMilliseconds = new List<int> { 500, 3600 * 1000 };
                TakePhotoData.isTakePhoto = true;
                WebBrowserPoll.timer_takePhoto.Interval = 100;
                Send("STARTRANDOMTAKEPHOTO", "");
                var items = TakePhotoData.takePhotoTime;
                Assert.Equal(2, items.Count);
                // 到点的那张拍下、送服务器比对通过；没到点的还在等
                Assert.True(Until(() => items[0].takeState == enumTakeState.FaceHaveSucess, 20000), items[0].takeState.ToString());
                Assert.Equal(enumTakeState.Wait, items[1].takeState);
                Assert.True(TakePhotoData.nowTakePhotoMilliseconds >= 500);
                Send("ENDRANDOMTAKEPHOTO", "");
            }
            finally
            {
                Environment.SetEnvironmentVariable("OTS_STANDIN_CAMERA_IMAGE", null);
                WebBrowserData.OTSCameraPlayer.CloseCamera();
            }
        }
    }
}
