/*
 * Routes requests that arrive from browser script as JSON. Each request is parsed into a
 * send-parameter model and handed to one shared handler, which is either queued on a task runner
 * or run on the caller's thread with its result returned. The handler first offers the request to
 * an application-side command. Otherwise it validates it, calls the service, post-processes the
 * reply by code, and hands the reply to the named script callback unless the "WebDebug" session
 * flag is set. Failures are logged, sent to the callback with status -2 and shown as an alert.
 */
namespace JaltaVio.OTSClient.OTSControls.BrowserCode
{
    using JaltaVio.OTSClient.AppData;
    using static JaltaVio.OTSClient.AppStatic.BaseForm;
    using JaltaVio.OTSClient.CheckTask;
    using JaltaVio.OTSClient.Facade;
    using JaltaVio.OTSClient.Model.Api.OTSService.BaseModel;
    using JaltaVio.OTSClient.Model.App.AppModel;
    using JaltaVio.OTSClient.Model.App.AppModel.WebBrowserModel;
    using JaltaVio.OTSClient.Utils;
    using JaltaVio.OTSClient.Utils.Extend;
    using JaltaVio.OTSClient.Utils.Json;
    using System;

    public class WebBrowserFunction
    {
        public WebBrowserFunction() { }

        public void sentData(string data)
        {
            // The parsed model is passed as task state, and the handler's return value is
            // discarded.
            WebBrowserData.TaskSentData.StartNew(delegate (object t)
            {
                this.SentDataObject((WebBrowserSentParamModel)t);
            }, Json.ToObject<WebBrowserSentParamModel>(data));
        }

        public string awaitSentData(string data)
        {
            WebBrowserSentParamModel param = Json.ToObject<WebBrowserSentParamModel>(data);
            // This blocking variant returns the same string that the callback receives.
            return this.SentDataObject(param);
        }

        internal string SentDataObject(WebBrowserSentParamModel data)
        {
            // Errors from stopping the label are swallowed so they never block the request.
            try
            {
                ClientMain.StopCheckCloseWhiteScreenLabel();
            }
            catch
            {
            }
            string str2 = "";
            try
            {
                // The code is upper-cased in place, so the error log sees it upper-cased; a null
                // code throws into the catch below.
                data.code = data.code.ToUpper();
                CheckModel model;
                string callBackStr = "";
                bool hasCallBack = false;
                // True means an application command handled the request and set callBackStr and
                // hasCallBack, so no service call is made.
                if (!WebBrowserCommand.runApplicationCommand(data, out callBackStr, out hasCallBack))
                {
                    model = PageDataCheck.Check(data);
                    if (!model.IsError)
                    {
                        callBackStr = OTSAPITransfer.callOTS(data);
                        callBackStr = WebBrowserCommand.runOTSCommandAfter(callBackStr, data.code.ToUpper());
                        if (!data.callBack.IsNullOrEmpty() && !SessionData.Get<bool>("WebDebug"))
                        {
                            WebBrowserJsFunction.callBackData(new string[] { data.callBack, callBackStr });
                        }
                    }
                    else if (!SessionData.Get<bool>("WebDebug"))
                    {
                        WebBrowserJsFunction.jsAlert(model.ErrorMessage);
                    }
                }
                else if ((hasCallBack && !data.callBack.IsNullOrEmpty()) && !SessionData.Get<bool>("WebDebug"))
                {
                    WebBrowserJsFunction.callBackData(new string[] { data.callBack, callBackStr });
                }
                str2 = callBackStr;
            }
            catch (Exception exception)
            {
                LogHelper.WriteErrorLog("sentData()", 7, exception, data.code, false);
                // This callback ignores the WebDebug flag, unlike the success paths.
                if (!data.callBack.IsNullOrEmpty())
                {
                    OTSResultData<string> data2 = new OTSResultData<string>();
                    data2.error = exception.Message;
                    data2.status = -2;
                    WebBrowserJsFunction.callBackData(new string[] { data.callBack, Json.ToJson(data2) });
                }
                if (!SessionData.Get<bool>("WebDebug"))
                {
                    WebBrowserJsFunction.jsAlert(exception.Message);
                }
            }
            return str2;
        }
    }
}
