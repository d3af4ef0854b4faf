/*
 * Calls JavaScript functions on the page's window.OTS object, routing every call through
 * WebBrowserAssist. The local-storage and route helpers and the temp-save call use
 * EvaluateScriptAsync. The first three of these return its string result, and appChangeTime
 * discards it. The notification, callback, alert and screenshot helpers use asynRunJs and return
 * nothing. Arguments are passed as string arrays, and structured data is serialized to JSON first.
 */
namespace JaltaVio.OTSClient.OTSControls.BrowserCode
{
    using JaltaVio.OTSClient.Model.App.AppModel;
    using JaltaVio.OIM.SDK.Client.Utils;

    class WebBrowserJsFunction
    {
        /// <summary>
        /// 从本地取数据
        /// </summary>
        internal static string appGetLocalStorage(string key)
        {
            return WebBrowserAssist.EvaluateScriptAsync("window.OTS.AppGetLocalStorage", new string[] {
                key
            });
        }

        /// <summary>
        /// 缓存数据到本地
        /// </summary>
        internal static string appSetLocalStorage(string key, string value)
        {
            return WebBrowserAssist.EvaluateScriptAsync("window.OTS.AppSetLocalStorage", new string[] {
                key,
                value
            });
        }

        internal static string getNowRouteName()
        {
            return WebBrowserAssist.EvaluateScriptAsync("window.OTS.NowRouteName", new string[] {
                ""
            });
        }

        /// <summary>
        /// 刷新摄像头数据
        /// </summary>
        internal static void refreshCameraLocation()
        {
            WebBrowserAssist.asynRunJs("window.OTS.RefreshCameraLocation", new string[] {
                ""
            });
        }

        internal static void webConsoleLog(string msg)
        {
        }

        /// <summary>
        /// 消息通知方法
        /// </summary>
        internal static void otsMessage(string msg)
        {
            WebBrowserAssist.asynRunJs("window.OTS.OtsMessage", new string[] {
                msg
            });
        }

        /// <summary>
        /// 消息通知方法
        /// </summary>
        internal static void otsPopPro(string msg)
        {
            WebBrowserAssist.asynRunJs("window.OTS.OtsPopPro", new string[] {
                msg
            });
        }

        /// <summary>
        /// 消息通知方法-对应多个回调方法
        /// </summary>
        internal static void otsMessageFun(OtsMessageFunModel param)
        {
            // The whole model is serialized into one JSON string, so the page receives it as a
            // single argument.
            WebBrowserAssist.asynRunJs("window.OTS.OtsMessageFun", new string[] {
                Json.ToJson(param)
            });
        }

        /// <summary>
        /// 回调数据
        /// </summary>
        internal static void callBackData(params string[] param)
        {
            // WebBrowserFunction.SentDataObject passes the page's callback name first and the
            // result string second. An error result is a serialized OTSResultData with status -2.
            WebBrowserAssist.asynRunJs("window.OTS.CallBack", param);
        }

        /// <summary>
        /// JS 警告
        /// </summary>
        internal static void jsAlert(string msg)
        {
            WebBrowserAssist.asynRunJs("window.OTS.OTSAlert", new string[] {
                msg
            });
        }

        internal static void screenshotJs()
        {
            // No arguments are supplied to the screenshot function.
            WebBrowserAssist.asynRunJs("window.OTS.OtsScreenshot", new string[] {
            });
        }

        /// <summary>
        /// 调用JS方法
        /// </summary>
        internal static void appChangeTime(string paperTime, string useTime, string delayTime)
        {
            // The three time values are sent in the order paperTime, useTime, delayTime. The
            // script's return value is ignored.
            WebBrowserAssist.EvaluateScriptAsync("window.OTS.backStageTempSave", new string[] {
                paperTime,
                useTime,
                delayTime
            });
        }
    }
}
