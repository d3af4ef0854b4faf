/*
 * Builds JavaScript call strings with Base64-encoded string arguments and runs them in the shared
 * Chromium browser held by WebBrowserData. creatScript formats the call. ExecuteScriptAsync fires
 * it without waiting for a result, and asynRunJs first posts that call onto the main
 * synchronization context. EvaluateScriptAsync blocks until the script's value comes back.
 */
using CefSharp;
using JaltaVio.OTSClient.Utils;
using JaltaVio.OTSClient.Utils.Extend;
using System.Linq;
using System.Text;

namespace JaltaVio.OTSClient.OTSControls.BrowserCode
{
    class WebBrowserAssist
    {
        /// <summary>
        /// The caller's array is changed in place: CRLF pairs are removed and single quotes are
        /// escaped before encoding. Each argument is Base64-encoded and wrapped in quotes, so
        /// creatScript("f", "a", "b") gives f('…','…'), and zero arguments give f().
        /// </summary>
        internal static string creatScript(string functionName, params string[] param)
        {
            var resStr = "";
            StringBuilder stringBuil = new StringBuilder();
            for (int i = 0; i < param.Length; i++)
            {
                param[i] = param[i].Replace("\r\n", "").Replace("'", "\\'");
            }
            var paramCount = param.Count();
            if (paramCount > 1)
            {
                foreach (var item in param)
                {
                    stringBuil.AppendFormat(",'{0}'", System.Convert.ToBase64String(item.ToBytes()));
                }
                // Drops the leading comma left by the first AppendFormat.
                stringBuil = stringBuil.Remove(0, 1);
            }
            else if (paramCount == 1)
            {
                stringBuil.AppendFormat("'{0}'", System.Convert.ToBase64String(param[0].ToBytes()));
            }
            resStr = "{0}({1})".StrFormat(functionName, stringBuil.ToString());
            return resStr;
        }

        /// <summary>
        /// The state value 1 is ignored by the callback. Errors are swallowed by
        /// ExecuteScriptAsync, so the caller sees nothing.
        /// </summary>
        internal static void asynRunJs(string functionName, params string[] param)
        {
            WebBrowserData.OTSMainThread.Post(new System.Threading.SendOrPostCallback(_ =>
            {
                ExecuteScriptAsync(functionName, param);
            }), 1);
        }
        /// <summary>
        /// Returns "" on success or the exception message if the call throws. It never reports what
        /// the script did.
        /// </summary>
        internal static string ExecuteScriptAsync(string functionName, params string[] param)
        {
            var resStr = "";
            try
            {
                WebBrowserData.ChromeBrowser.ExecuteScriptAsync(creatScript(functionName, param));
            }
            catch (System.Exception ex)
            {
                resStr = ex.Message;
            }
            return resStr;

        }

        internal static string EvaluateScriptAsync(string functionName, params string[] param)
        {
            var resStr = "";
            var task = WebBrowserData.ChromeBrowser.EvaluateScriptAsync(creatScript(functionName, param));
            // Wait blocks the calling thread until the browser answers. A null script result
            // becomes "".
            task.Wait();
            if (task.Result.Result != null)
            {
                resStr = task.Result.Result.ToString();
            }
            return resStr;
        }
    }
}
