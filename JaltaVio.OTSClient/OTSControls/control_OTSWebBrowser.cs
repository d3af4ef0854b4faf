/*
 * Hosts a Chromium browser in a WinForms user control and shares it with the rest of the client
 * through the static WebBrowserData. The constructor stores the control and the creating thread's
 * synchronization context there, and InitCamera later posts camera setup back onto that thread.
 * initWebBrowser must run before Navigate or InitCamera, because both use
 * WebBrowserData.ChromeBrowser. It sets up Cef, adds the browser to panel1, attaches handlers and
 * exposes a .NET object to page script. AddressChanged records the current address, and
 * LoadingStateChanged reads it to pass an upper-cased URL to DocumentCompleted when loading ends.
 */
using CefSharp;
using CefSharp.WinForms;
using JaltaVio.OTSClient.AppStatic;
using JaltaVio.OTSClient.OTSControls.BrowserCode;
using JaltaVio.OTSClient.OTSControls.BrowserCode.CefWebBrowserInterface;
using JaltaVio.OTSClient.OTSControls.BrowserCode.OTSWebBrowserModules;
using JaltaVio.OTSClient.OTSControls.CameraPlayerCode;
using JaltaVio.OTSClient.Utils;
using JaltaVio.OTSClient.Utils.GlobalLog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

namespace JaltaVio.OTSClient.OTSControls {
    public partial class control_OTSWebBrowser : UserControl {
        public control_OTSWebBrowser() {
            InitializeComponent();
            WebBrowserPoll.InitPoll();
            WebBrowserData.OTSWebBrowser = this;
            // Captures the context of the thread that builds this control, so later Post calls
            // from any thread run their work on that thread.
            WebBrowserData.OTSMainThread = SynchronizationContext.Current;
            groupBox1.Visible = false;
            // panel1 fills the whole control, so the browser and the camera control added to it
            // later take the full area.
            panel1.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// 初始化摄像头
        /// </summary>
        public void InitCamera() {
            //在主线程执行摄像头初始化
            WebBrowserData.OTSMainThread.Post((obj) => {
                //摄像头先"归位"
                Control[] c = this.panel1.Controls.Find("control_OTSCameraPlayer", false);
                // Find with searchAllChildren false only looks at panel1's direct children.
                // Removing any existing camera before adding a new one means repeated InitCamera
                // calls replace the camera rather than stack several.
                if (c != null) {
                    foreach (Control cc in c) {
                        if (cc.Name == "control_OTSCameraPlayer") {
                            this.panel1.Controls.Remove(cc);
                            cc.Dispose();
                        }
                    }
                }
                //创建摄像头
                IOTSCamera camera = CameraCommon.CreateCamera();
                // The cast requires CameraControl to derive from Control; otherwise an
                // InvalidCastException is thrown inside the posted callback.
                this.panel1.Controls.Add((Control)camera.CameraControl);
                // Puts the browser behind the camera in z-order so the camera stays visible above
                // it. ChromeBrowser must already exist, so initWebBrowser has to run first.
                WebBrowserData.ChromeBrowser.SendToBack();
                WebBrowserCamera.InitCamera(camera);
            }, 1);
        }

        public void initWebBrowser(string url) {
            var gLogParam = new WriteGloablLogParam("initWebBrowser()");
            GlobalLogHelper.WriteGloablLog(gLogParam, NowGlobalLogState.开始, $"initWebBrowser开始加载");
            try {
                // Process-wide Chromium options; they only take effect because they are passed to
                // Cef.Initialize below.
                var settings = new CefSettings();
                settings.LogSeverity = LogSeverity.Disable;
                settings.Locale = "zh-CN";
                settings.CefCommandLineArgs.Add("enable-media-stream", "1"); //https://bitbucket.org/chromiumembedded/cef/wiki/GeneralUsage.md#markdown-header-commandline-switches
                settings.CefCommandLineArgs.Add("--allow-insecure-localhost", "1");
                settings.CefCommandLineArgs.Add("--ignore-urlfetcher-cert-requests", "1");
                settings.CefCommandLineArgs.Add("--start-fullscreen", "1");
                settings.CefCommandLineArgs.Add("--enable-virtual-keyboard", "0");
                settings.CefCommandLineArgs.Add("--ash-debug-shortcuts", "0");
                settings.CefCommandLineArgs.Add("--ash-dev-shortcuts", "1");
                settings.CefCommandLineArgs.Add("--no-proxy-server", "1");
                settings.CefCommandLineArgs.Add("--disable-back-forward-cache", "1");
                settings.CefCommandLineArgs.Add("--history-entry-requires-user-gesture", "1");
                settings.CefCommandLineArgs.Add("--disable-pushstate-throttle", "1");
                settings.IgnoreCertificateErrors = false;
                
                GlobalLogHelper.WriteGloablLog(gLogParam, NowGlobalLogState.开始, $"initWebBrowser:Initialize开始");
                // CefSharp allows Cef.Initialize only once per process. A second call to this
                // method fails here and falls into the catch block.
                Cef.Initialize(settings);
                GlobalLogHelper.WriteGloablLog(gLogParam, NowGlobalLogState.开始, $"initWebBrowser:ChromeBrowser开始");
                // The browser starts loading url at once. A null request context makes it use the
                // global one.
                WebBrowserData.ChromeBrowser = new ChromiumWebBrowser(url, null);
                GlobalLogHelper.WriteGloablLog(gLogParam, NowGlobalLogState.开始, $"initWebBrowser:ChromeBrowser结束");
                this.panel1.Controls.Add(WebBrowserData.ChromeBrowser);
                WebBrowserData.ChromeBrowser.Dock = DockStyle.Fill;
                var bset = new BrowserSettings(false);
                bset.FileAccessFromFileUrls = CefState.Disabled;
                bset.UniversalAccessFromFileUrls = CefState.Disabled;
                WebBrowserData.ChromeBrowser.BrowserSettings = bset;
                // Needed for the synchronous object binding registered below. CefSharp only
                // supports synchronous binding over WCF.
                CefSharpSettings.WcfEnabled = true;
                WebBrowserData.OTSClinetFunction = new WebBrowserFunction();
                WebBrowserData.ChromeBrowser.RequestHandler = new OTSRequestHandler();
                WebBrowserData.ChromeBrowser.MenuHandler = new MenuHandler();
                WebBrowserData.ChromeBrowser.RequestHandler = new OTSRequestHandler();
                WebBrowserData.ChromeBrowser.DragHandler = new DragHandler();
                WebBrowserData.ChromeBrowser.DownloadHandler = new DownloadHandler();
                WebBrowserData.ChromeBrowser.JavascriptObjectRepository.Settings.LegacyBindingEnabled = true;
                // With legacy binding on, page script can use otsClinetFunction without first
                // calling CefSharp.BindObjectAsync. isAsync false makes calls from script
                // synchronous.
                WebBrowserData.ChromeBrowser.JavascriptObjectRepository.Register("otsClinetFunction", WebBrowserData.OTSClinetFunction, false, BindingOptions.DefaultBinder);
                WebBrowserData.ChromeBrowser.AddressChanged += ChromeBrowser_AddressChanged;
                WebBrowserData.ChromeBrowser.LoadingStateChanged += ChromeBrowser_LoadingStateChanged;
                WebBrowserData.ChromeBrowser.FrameLoadStart += ChromeBrowser_FrameLoadStart;
                GlobalLogHelper.WriteGloablLog(gLogParam, NowGlobalLogState.开始, $"initWebBrowser结束");
            } catch(Exception ex) {
                // The inner try with an empty catch keeps a failure while reporting the error from
                // escaping the method.
                try {
                    //浏览器没有起来：白屏提示留着，计时器不再把它隐藏
                    JaltaVio.OTSClient.AppData.AppPageData.isCompleteStartService = false;
                    BaseForm.ClientMain.VisiableDownloadVCRuntimeLabel();
                    BaseForm.ClientMain.SetWhiteScreenErrorMsgLab(ex.ToString());
                    LogHelper.WriteErrorLog("白屏异常", 7, ex);
                    GlobalLogHelper.WriteGloablLog(gLogParam, NowGlobalLogState.开始, $"initWebBrowser结束ex:"+ex.ToString());
                    MessageBox.Show(ex.Message);
                } catch { }
            }
        }

        private void ChromeBrowser_FrameLoadStart(object sender, FrameLoadStartEventArgs e) {
            if (e.TransitionType == TransitionType.ForwardBack) {
            }
        }

        private void ChromeBrowser_LoadingStateChanged(object sender, LoadingStateChangedEventArgs e) {
            // IsLoading false marks the end of a load, so the check below runs once per finished
            // load rather than at its start.
            if (!e.IsLoading) {
                try {
                    // NowURL is only set by AddressChanged. If it is still null, ToString throws
                    // and the empty catch ignores it.
                    if(!WebBrowserData.NowURL.ToString().Contains("about:blank")) {
                        this.DocumentCompleted(WebBrowserData.NowURL.ToString().ToUpper());
                    }
                } catch {

                }
            }
        }

        public void DocumentCompleted(string url) {
        }
        private void ChromeBrowser_AddressChanged(object sender, AddressChangedEventArgs e) {
            // Keeps the last committed address for the loading-state check above.
            WebBrowserData.NowURL = e.Address;
        }

        private void control_OTSWebBrowser_Load(object sender, EventArgs e) {
        }

        internal void Navigate(string url) {
            // Mirrors the requested address in txt_url before the load starts.
            txt_url.Text = url;
            WebBrowserData.ChromeBrowser.Load(url);
        }

        public void WebBrowserHide() {
        }

        private void btn_Go_Click(object sender, EventArgs e) {
        }

        private void btn_Exit_Click(object sender, EventArgs e) {
        }

        private void btn_Debug_Click(object sender, EventArgs e) {
        }

        private void btn_Refresh_Click(object sender, EventArgs e) {
        }

        private void button2_Click(object sender, EventArgs e) {
            WebBrowserAppAction.ShowWebBrowser();
        }

        private void button1_Click(object sender, EventArgs e) {
            WebBrowserAppAction.HideWebBrowser();
        }

        private void button1_Click_1(object sender, EventArgs e) {
            // Reads the localStorage key named in txt_lskey, then writes "aaa" plus the short
            // current time and reads it again. The two message boxes show the value before and
            // after the write.
            var abc = WebBrowserJsFunction.appGetLocalStorage(txt_lskey.Text);
            MessageBox.Show(abc);
            WebBrowserJsFunction.appSetLocalStorage(txt_lskey.Text, "aaa" + DateTime.Now.ToShortTimeString());
            abc = WebBrowserJsFunction.appGetLocalStorage(txt_lskey.Text);
            MessageBox.Show(abc);
        }
    }
}
