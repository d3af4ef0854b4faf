// 替身：CefSharp 的 Cef、CefSettings、BrowserSettings、CefSharpSettings 与所用枚举（真实库是 Chromium 嵌入框架）
using System.Collections.Generic;

namespace CefSharp
{
    public static class Cef
    {
        static readonly object lockObj = new object();
        static bool isInitialized;

        /// <summary>
        /// 初始化浏览器引擎；与真实库一样只初始化一次
        /// </summary>
        public static bool Initialize(CefSettings cefSettings)
        {
            lock (lockObj)
            {
                if (isInitialized)
                {
                    return false;
                }
                isInitialized = true;
                return true;
            }
        }
    }

    public class CefSettings
    {
        public LogSeverity LogSeverity { get; set; }
        public string Locale { get; set; }
        public IDictionary<string, string> CefCommandLineArgs { get; } = new Dictionary<string, string>();
        public bool IgnoreCertificateErrors { get; set; }
    }

    public class BrowserSettings
    {
        public BrowserSettings(bool autoDispose = false)
        {
        }
        public CefState FileAccessFromFileUrls { get; set; }
        public CefState UniversalAccessFromFileUrls { get; set; }
    }

    public static class CefSharpSettings
    {
        public static bool WcfEnabled { get; set; }
    }

    public enum LogSeverity
    {
        Default = 0,
        Disable = 99
    }

    public enum CefState
    {
        Default = 0,
        Enabled,
        Disabled
    }
}
