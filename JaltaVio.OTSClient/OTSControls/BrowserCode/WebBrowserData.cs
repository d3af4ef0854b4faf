/*
 * Holds static state that the browser code shares. It keeps the browser control and its wrapper,
 * the JS bridge function object, the current route and URL, and the main-thread synchronization
 * context. It also holds the task factory that WebBrowserFunction.sentData uses to queue requests
 * as tasks.
 */
namespace JaltaVio.OTSClient.OTSControls.BrowserCode
{
    using JaltaVio.OTSClient.OTSControls.CameraPlayerCode;
    using CefSharp.WinForms;
    using System.Threading;
    using System.Threading.Tasks;

    public class WebBrowserData
    {
        public static IOTSCamera OTSCameraPlayer { get; set; }
        internal static SynchronizationContext OTSMainThread { get; set; }
        /// <summary>
        /// WebBrowserPageChange.PageChange overwrites this on each route change reported by the
        /// page.
        /// </summary>
        internal static string NowRouteName { get; set; } = "";
        public WebBrowserData()
        {
        }
        internal static ChromiumWebBrowser ChromeBrowser { get; set; } = null;
        internal static control_OTSWebBrowser OTSWebBrowser { get; set; } = null;
        internal static WebBrowserFunction OTSClinetFunction { get; set; } = null;
        internal static string NowURL { get; set; } = "";
        internal static TaskFactory TaskSentData { get; set; } = new TaskFactory();
    }
}
