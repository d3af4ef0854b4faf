// 替身：CefSharp 的 JS 对象绑定（JavascriptObjectRepository、BindingOptions）与脚本执行（ExecuteScriptAsync、EvaluateScriptAsync）
// 没有脚本引擎：登记的对象按名字保存，调用方可取回后像页面那样调用；脚本按顺序保存在浏览器的 Scripts 里
using System.Collections.Generic;
using System.Threading.Tasks;
using CefSharp.WinForms;

namespace CefSharp
{
    public class JavascriptBindingSettings
    {
        public bool LegacyBindingEnabled { get; set; }
    }

    public class BindingOptions
    {
        public static BindingOptions DefaultBinder { get; } = new BindingOptions();
    }

    public class JavascriptResponse
    {
        public string Message { get; set; }
        public bool Success { get; set; }
        public object Result { get; set; }
    }

    public static class WebBrowserExtensions
    {
        public static void ExecuteScriptAsync(this IWebBrowser browser, string script)
        {
            ((ChromiumWebBrowser)browser).AddScript(script);
        }

        /// <summary>
        /// 保存脚本，返回已完成的任务和空结果（没有脚本引擎可求值）
        /// </summary>
        public static Task<JavascriptResponse> EvaluateScriptAsync(this IWebBrowser browser, string script)
        {
            ((ChromiumWebBrowser)browser).AddScript(script);
            return Task.FromResult(new JavascriptResponse());
        }
    }
}

namespace CefSharp.Internals
{
    public class JavascriptObjectRepository
    {
        private readonly Dictionary<string, object> objects = new Dictionary<string, object>();

        public JavascriptBindingSettings Settings { get; } = new JavascriptBindingSettings();

        public void Register(string name, object objectToBind, bool isAsync = false, BindingOptions options = null)
        {
            lock (objects)
            {
                objects[name] = objectToBind;
            }
        }

        /// <summary>
        /// 取回按名字登记的对象（页面里 window[name] 就是它）；替身为调用方扮演页面而加
        /// </summary>
        public object GetObject(string name)
        {
            lock (objects)
            {
                objects.TryGetValue(name, out var obj);
                return obj;
            }
        }
    }
}
