/*
 * Provides the shared request helpers that derived facades use to call the OTS HTTP API. Each
 * helper looks up an ApiItem by code through GetApi, builds the URL and any JSON body, and sends
 * the request through NetHelper. When the item's isCipher flag is set, the response is read as an
 * envelope and its data.result is passed through FacadeSecurity.OTS2C. Network failures and
 * exceptions become OTSResultData values with a negative status, so callers get a result object or
 * a JSON string instead of an exception. Every call is logged through GlobalLogHelper, bracketed
 * by StartLoad and EndLoad entries.
 */
using static JaltaVio.OTSClient.AppData.ApiMap;
using JaltaVio.OTSClient.Model.Api.OTSService;
using JaltaVio.OTSClient.Model.Api.OTSService.BaseModel;
using JaltaVio.OTSClient.Model.App.AppModel;
using JaltaVio.OTSClient.Utils;
using JaltaVio.OTSClient.Utils.Extend;
using JaltaVio.OTSClient.Utils.GlobalLog;
using JaltaVio.OTSClient.Utils.Json;
using JaltaVio.OTSClient.Utils.Net;
using System;
using System.IO;
using System.Net;
using GlobalLog = JaltaVio.OTSClient.Utils.GlobalLog;

namespace JaltaVio.OTSClient.Facade.OTSService
{
    /// <summary>
    /// Has no fields and only protected static members, so derived facades call these helpers
    /// without an instance and no state is shared between calls.
    /// </summary>
    public class OTSFacadeBase
    {
        /// <summary>
        /// Every helper starts here, so the URL and the isCipher flag for a call both come from the
        /// ApiMap entry for api_Code.
        /// </summary>
        protected static ApiItem GetApi(string api_Code)
        {
            return OTSApi.GetApiUrl(api_Code);
        }

        /// <summary>
        /// Returns a JSON string rather than a typed object. A cipher response is rebuilt as an
        /// OTSResultData&lt;string&gt; envelope, a plain response is returned as received, and
        /// failures come back as a serialized envelope with status -2.
        /// </summary>
        protected static string PostOTSApiResultData<P>(string apiFunctionName, P apiData = default(P), string urlParam = "")
        {
            // The same gwlParamModel goes to every log call in this method, so all entries of one
            // call share its name.
            GlobalLog.WriteGloablLogParam gwlParamModel = new GlobalLog.WriteGloablLogParam("OTSFacadeBase.PostOTSApiResultData");
            GlobalLogHelper.WriteGloablLog(gwlParamModel, NowGlobalLogState.StartLoad, "PostOTSApiResultData开始加载",
                                      ex: null,
                                         new GlobalLog.GlobalLogParamModel("参数apiFunctionName", apiFunctionName),
                                         new GlobalLog.GlobalLogParamModel("apiData", apiData),
                                         new GlobalLog.GlobalLogParamModel("urlParam", urlParam)
                                      );
            // re is only serialized into restr on the cipher, network-failure and exception paths;
            // on the plain success path it is never used.
            OTSResultData<string> re = new OTSResultData<string>();
            // Each branch below assigns restr, so the empty string is only the starting value.
            string restr = "";
            try
            {

                bool netIsOk = false;
                ApiItem APItem = GetApi(apiFunctionName);
                bool isCipher = APItem.isCipher;
                string apiDataJson = "";
                // The null check comes first because calling Equals on a null apiData would throw.
                if (apiData != null)
                {
                    // A value-type argument equal to its default also counts as no body, e.g. P =
                    // int with apiData = 0 gives an empty apiDataJson. That routes the request to
                    // the SetPostData branch below.
                    apiDataJson = (!apiData.Equals(default(P))) ? Utils.Json.Json.ToJson(apiData) : "";
                }
                GlobalLogHelper.WriteGloablLog(gwlParamModel, NowGlobalLogState.Log, "APItem,isCipher,apiDataJson三个变量的数据",
                                                              ex: null,
                                                                 new GlobalLog.GlobalLogParamModel("APItem", APItem),
                                                                 new GlobalLog.GlobalLogParamModel("isCipher", isCipher),
                                                                 new GlobalLog.GlobalLogParamModel("apiDataJson", apiDataJson)
                                                              );
                // The check guards Substring(0, 1), which would throw on an empty string.
                if (!urlParam.IsNullOrEmpty())
                {
                    // A single leading "?" is dropped so the URL built below does not get two,
                    // e.g. "?id=5" becomes "id=5" and the URL becomes ApiUrl + "?id=5".
                    urlParam = urlParam.Substring(0, 1) == "?" ? urlParam.Remove(0, 1) : urlParam;
                }

                GlobalLogHelper.WriteGloablLog(gwlParamModel, NowGlobalLogState.Log, "!urlParam.IsNullOrEmpty()",
                                                              ex: null,
                                                                    new GlobalLog.GlobalLogParamModel("urlParam", urlParam)
                                                              );

                // With no JSON body, the bare ApiUrl and urlParam go to SetPostData as separate
                // arguments. With a body, urlParam is appended to the URL after "?", and the byte
                // response of SetPostByte is decoded as UTF-8. netIsOk is set by whichever call
                // runs.
                var result = apiDataJson.IsNullOrEmpty() ? NetHelper.SetPostData(APItem.ApiUrl, urlParam, true, out netIsOk) : System.Text.Encoding.UTF8.GetString(NetHelper.SetPostByte(urlParam.IsNullOrEmpty() ? APItem.ApiUrl : "{0}?{1}".StrFormat(APItem.ApiUrl, urlParam), apiDataJson, true, out netIsOk));
                GlobalLogHelper.WriteGloablLog(gwlParamModel, NowGlobalLogState.Log, "result",
                                                                               ex: null,
                                                                                    new GlobalLog.GlobalLogParamModel("result", result)
                                                                               );
                if (netIsOk)
                {
                    // isCipher comes from the ApiMap entry, not from the response, so a plain
                    // endpoint marked as cipher would fail when it is parsed as an envelope.
                    if (isCipher)
                    {
                        var reCipher = result.ToObject<OTSResultData<OTSResultBaseResultData>>();

                        // error and status are copied before the status check, so a non-success
                        // envelope still passes the server's error text to the caller.
                        re.error = reCipher.error;
                        re.status = reCipher.status;

                        GlobalLogHelper.WriteGloablLog(gwlParamModel, NowGlobalLogState.Log, "netIsOk=true,isCipher=true",
                                                                                ex: null,
                                                                                     new GlobalLog.GlobalLogParamModel("reCipher", reCipher)
                                                                                );
                        // data.result is only read when status is 1; for any other status re.data
                        // is left as constructed.
                        if (reCipher.status == 1)
                        {
                            // Unlike GetOTSApiResultData, the OTS2C output is stored as a string
                            // without deserializing, because this method returns JSON text.
                            re.data = FacadeSecurity.OTS2C(reCipher.data.result);
                            GlobalLogHelper.WriteGloablLog(gwlParamModel, NowGlobalLogState.Log, "reCipher.status == 1",
                                                                              ex: null,
                                                                                   new GlobalLog.GlobalLogParamModel("re.data", re.data)
                                                                              );
                        }
                        // Re-serializing gives the caller the same envelope shape as the server,
                        // but with data holding the OTS2C output instead of the wrapped result.
                        restr = re.ToJson();
                        GlobalLogHelper.WriteGloablLog(gwlParamModel, NowGlobalLogState.Log, "restr",
                                                                               ex: null,
                                                                                    new GlobalLog.GlobalLogParamModel("restr", restr)
                                                                               );
                    }
                    else
                    {
                        // Non-cipher responses pass through unparsed, so their shape is whatever
                        // the endpoint returns.
                        restr = result;
                        GlobalLogHelper.WriteGloablLog(gwlParamModel, NowGlobalLogState.Log, "isCipher=false",
                                                                               ex: null,
                                                                                    new GlobalLog.GlobalLogParamModel("restr", restr)
                                                                               );
                    }

                }
                else
                {
                    // On network failure, the text NetHelper returned becomes the error message,
                    // and status -2 is used here, whereas the other helpers use -1 for this case.
                    re.error = result;
                    re.status = -2;
                    restr = re.ToJson();
                    GlobalLogHelper.WriteGloablLog(gwlParamModel, NowGlobalLogState.Log, "netIsOk=false",
                                                                ex: null,
                                                                     new GlobalLog.GlobalLogParamModel("result", result),
                                                                     new GlobalLog.GlobalLogParamModel("restr", restr)
                                                                );
                }
            }
            catch (WebException ex1)
            {
                // The error log name says GetOTSApiResultData even though this is the POST helper,
                // so search for both names when tracing failures in logs.
                LogHelper.WriteErrorLog("GetOTSApiResultData()weberror_{0}".StrFormat(apiFunctionName), 5, ex1);
                GlobalLogHelper.WriteGloablLog(gwlParamModel, NowGlobalLogState.Log, "GetOTSApiResultData()weberror出现异常 ", ex1,
                                                                        new GlobalLog.GlobalLogParamModel("apiFunctionName", apiFunctionName)
                                                                        );
                // The WebExceptionStatus name is compared upper-cased, so
                // WebExceptionStatus.Timeout ("Timeout") matches "TIMEOUT" and gets the fixed
                // timeout message; every other status uses the exception message.
                if (ex1.Status.ToString().ToUpper() == "TIMEOUT")
                {
                    re.error = "网络请求超时，请检查网络再试";
                    GlobalLogHelper.WriteGloablLog(gwlParamModel, NowGlobalLogState.Log, "GetOTSApiResultData()weberror出现异常并且ex1.Status.ToString().ToUpper() == TIMEOUT ", ex1,
                                                                        new GlobalLog.GlobalLogParamModel("apiFunctionName", apiFunctionName),
                                                                        new GlobalLog.GlobalLogParamModel("re.error", re.error)
                                                                        );
                }
                else
                {
                    re.error = ex1.Message;
                    GlobalLogHelper.WriteGloablLog(gwlParamModel, NowGlobalLogState.Log, "GetOTSApiResultData()weberror出现异常并且ex1.Status.ToString().ToUpper() != TIMEOUT ", ex1,
                                                                             new GlobalLog.GlobalLogParamModel("apiFunctionName", apiFunctionName),
                                                                             new GlobalLog.GlobalLogParamModel("re.error", re.error)
                                                                             );
                }
                // Both WebException branches end with status -2 and a serialized envelope, the
                // same as the general catch below.
                re.status = -2;
                restr = re.ToJson();
            }
            catch (Exception ex)
            {
                // Any other exception is absorbed here as well, so this method returns a JSON
                // string instead of throwing.
                LogHelper.WriteErrorLog("PostOTSApiResultData()", 5, ex, apiFunctionName);
                re.error = ex.Message;
                re.status = -2;
                restr = re.ToJson();
                GlobalLogHelper.WriteGloablLog(gwlParamModel, NowGlobalLogState.Log, "PostOTSApiResultData()运行出错", ex,
                                                             new GlobalLog.GlobalLogParamModel("apiFunctionName", apiFunctionName),
                                                             new GlobalLog.GlobalLogParamModel("re", re),
                                                             new GlobalLog.GlobalLogParamModel("restr", restr)
                                                            );
            }
            // Both catch blocks absorb their exceptions, so the EndLoad entry is written on
            // success and failure alike.
            GlobalLogHelper.WriteGloablLog(gwlParamModel, NowGlobalLogState.EndLoad, "PostOTSApiResultData结束运行");
            return restr;
        }

        /// <summary>
        /// The typed counterpart of the POST helper, sending a GET request with an empty data
        /// string and returning OTSResultData&lt;R&gt;. For a network failure the status is -1, and
        /// for an exception it is -2.
        /// </summary>
        protected static OTSResultData<R> GetOTSApiResultData<R>(string apiFunctionName, string urlParam = null)
        {
            // The parameter array is built once and passed only to the StartLoad entry.
            GlobalLogParamModel[] paraddd = { new GlobalLogParamModel("参数apiFunctionName", apiFunctionName), new GlobalLogParamModel("urlParam", urlParam) };
            GlobalLog.WriteGloablLogParam gwlParamModel = new GlobalLog.WriteGloablLogParam("OTSFacadeBase.GetOTSApiResultData");
            GlobalLogHelper.WriteGloablLog(gwlParamModel, NowGlobalLogState.StartLoad, "GetOTSApiResultData开始加载", null, paraddd);
            OTSResultData<R> re = new OTSResultData<R>();
            try
            {

                bool netIsOk = false;
                ApiItem APItem = GetApi(apiFunctionName);
                bool isCipher = APItem.isCipher;

                string data = "";
                GlobalLogHelper.WriteGloablLog(gwlParamModel, NowGlobalLogState.Log, "APItem", null, new GlobalLogParamModel("APItem", APItem));
                // urlParam is appended directly with no separator, so the caller must supply the
                // leading "?" or path segment, e.g. ApiUrl + "?id=5". A null or empty urlParam
                // leaves ApiUrl unchanged.
                var result = NetHelper.SetGetData(urlParam.IsNullOrEmpty() ? APItem.ApiUrl : "{0}{1}".StrFormat(APItem.ApiUrl, urlParam), data, true, out netIsOk);
                if (netIsOk)
                {
                    if (isCipher)
                    {
                        // The cipher envelope is parsed with OTSResultBaseResultData as its data
                        // type, whatever R is.
                        var reCipher = result.ToObject<OTSResultData<OTSResultBaseResultData>>();
                        re.error = reCipher.error;
                        re.status = reCipher.status;
                        if (reCipher.status == 1)
                        {
                            // Only on status 1 is the OTS2C output deserialized into R; for other
                            // statuses re.data stays at its default and only error and status are
                            // filled.
                            re.data = FacadeSecurity.OTS2C(reCipher.data.result).ToObject<R>();
                        }
                        GlobalLogHelper.WriteGloablLog(gwlParamModel, NowGlobalLogState.Log, "netIsOk=true,isCipher=true", null, new GlobalLogParamModel("reCipher", reCipher));
                    }
                    else
                    {
                        // On the plain path re is replaced wholesale by the deserialized response,
                        // so status, error and data all come from the response body rather than
                        // the values set earlier.
                        re = Newtonsoft.Json.JsonConvert.DeserializeObject<OTSResultData<R>>(result);
                        GlobalLogHelper.WriteGloablLog(gwlParamModel, NowGlobalLogState.Log, "netIsOk=true,isCipher=false", null, new GlobalLogParamModel("re", re));
                    }

                }
                else
                {
                    re.error = result;
                    // Network failure gives status -1 here, while exceptions below give -2, so
                    // callers can tell the two apart.
                    re.status = -1;
                    GlobalLogHelper.WriteGloablLog(gwlParamModel, NowGlobalLogState.Log, "netIsOk=false", null, new GlobalLogParamModel("re", re));
                }
            }
            catch (WebException wex)
            {
                LogHelper.WriteErrorLog("GetOTSApiResultData()weberror_{0}".StrFormat(apiFunctionName), 5, wex);
                GlobalLogHelper.WriteGloablLog(gwlParamModel, NowGlobalLogState.Log, "GetOTSApiResultData()weberror出现异常 ", wex, new GlobalLogParamModel("apiFunctionName", apiFunctionName));
                // Same timeout test as the POST helper: only WebExceptionStatus.Timeout gets the
                // fixed message.
                if (wex.Status.ToString().ToUpper() == "TIMEOUT")
                {
                    re.error = "网络请求超时，请检查网络再试";
                    GlobalLogHelper.WriteGloablLog(gwlParamModel, NowGlobalLogState.Log, "GetOTSApiResultData()weberror出现异常并且ex1.Status.ToString().ToUpper() == TIMEOUT ", wex, new GlobalLogParamModel("apiFunctionName", apiFunctionName), new GlobalLogParamModel("re.error", re.error));
                }
                else
                {
                    re.error = wex.Message;
                    GlobalLogHelper.WriteGloablLog(gwlParamModel, NowGlobalLogState.Log, "GetOTSApiResultData()weberror出现异常并且ex1.Status.ToString().ToUpper() != TIMEOUT ", wex, new GlobalLogParamModel("apiFunctionName", apiFunctionName), new GlobalLogParamModel("re.error", re.error));
                }
                re.status = -2;
            }
            catch (Exception ex)
            {
                // Unlike the POST helper, the API code is folded into the log name instead of
                // passed as an extra argument.
                LogHelper.WriteErrorLog("GetOTSApiResultData()_{0}".StrFormat(apiFunctionName), 5, ex);
                re.error = ex.Message;
                re.status = -2;
                GlobalLogHelper.WriteGloablLog(gwlParamModel, NowGlobalLogState.Log, "GetOTSApiResultData()出现异常 ", ex, new GlobalLogParamModel("apiFunctionName", apiFunctionName), new GlobalLogParamModel("re.error", re.error));
            }
            GlobalLogHelper.WriteGloablLog(gwlParamModel, NowGlobalLogState.EndLoad, "PostOTSApiResultData结束运行", null);
            return re;
        }

        /// <summary>
        /// Fetches binary content by POST and returns it Base64-encoded in re.data. The isCipher
        /// flag is never read, so the bytes are not unwrapped. Unlike the other helpers, the result
        /// object is returned even on failure, with error "noPic" and status -1 for a network
        /// failure.
        /// </summary>
        protected static OTSResultData<string> GetOTSApiImage<P>(string apiFunctionName, P apiData = default(P), string urlParam = null)
        {
            GlobalLog.WriteGloablLogParam gwlParamModel = new GlobalLog.WriteGloablLogParam("OTSFacadeBase.GetOTSApiImage");
            GlobalLogHelper.WriteGloablLog(gwlParamModel, NowGlobalLogState.StartLoad, "GetOTSApiImage开始加载",
                                      ex: null,
                                            new GlobalLog.GlobalLogParamModel("参数apiFunctionName", apiFunctionName),
                                            new GlobalLog.GlobalLogParamModel("urlParam", urlParam),
                                            new GlobalLog.GlobalLogParamModel("apiData", apiData)
                                     );
            OTSResultData<string> re = new OTSResultData<string>();
            try
            {
                bool netIsOk = false;
                ApiItem APItem = GetApi(apiFunctionName);
                string apiDataJson = "";
                // Same default-value rule as in PostOTSApiResultData: a null or default apiData is
                // sent as an empty body.
                if (apiData != null)
                {
                    apiDataJson = (!apiData.Equals(default(P))) ? Utils.Json.Json.ToJson(apiData) : "";
                }

                GlobalLogHelper.WriteGloablLog(gwlParamModel, NowGlobalLogState.Log, "APItem,apiDataJson",
                                      ex: null,
                                              new GlobalLogParamModel("参数APItem", APItem),
                                              new GlobalLogParamModel("apiDataJson", apiDataJson)
                                     );
                // SetPostByte is used even when apiDataJson is empty, and urlParam is concatenated
                // without a separator as in the GET helper.
                var result = NetHelper.SetPostByte(urlParam.IsNullOrEmpty() ? APItem.ApiUrl : "{0}{1}".StrFormat(APItem.ApiUrl, urlParam), apiDataJson, true, out netIsOk);
                GlobalLogHelper.WriteGloablLog(gwlParamModel, NowGlobalLogState.Log, "result",
                                                               ex: null,
                                                                    new GlobalLogParamModel("result", result)
                                                               );

                if (netIsOk)
                {
                    // No envelope is parsed here, so status 1 is set locally; the raw bytes become
                    // text via Base64, e.g. bytes {0x01, 0x02} give "AQI=".
                    re.data = Convert.ToBase64String(result);
                    re.status = 1;
                }
                else
                {
                    // The network failure text returned by NetHelper is dropped and replaced with
                    // the fixed "noPic" error.
                    re.error = "noPic";
                    re.status = -1;
                    GlobalLogHelper.WriteGloablLog(gwlParamModel, NowGlobalLogState.Log, "netIsOk=false",
                                                               ex: null,
                                                                    new GlobalLogParamModel("re", re)
                                                               );
                }
            }
            catch (Exception ex)
            {
                // Only a general catch exists here, so a WebException also ends with status -2 and
                // its message, with no timeout case.
                LogHelper.WriteErrorLog("GetOTSApiImage()", 5, ex);
                re.error = ex.Message;
                re.status = -2;
                GlobalLogHelper.WriteGloablLog(gwlParamModel, NowGlobalLogState.Log, "GetOTSApiImage出现异常", ex,
                                                             new GlobalLogParamModel("re", re)
                                                            );
            }
            GlobalLogHelper.WriteGloablLog(gwlParamModel, NowGlobalLogState.EndLoad, "GetOTSApiImage运行完成",
                                                               ex: null,
                                                                    new GlobalLogParamModel("re", re)
                                                               );
            return re;

        }

        /// <summary>
        /// Uploads an in-memory file through NetHelper.UploadFile and returns a JSON string like
        /// PostOTSApiResultData. Its cipher path parses a filePathUpload envelope instead of using
        /// OTS2C.
        /// </summary>
        protected static string PostUploadFile(string apiFunctionName, string fileName, MemoryStream fileStream, string urlParam = null)
        {
            GlobalLog.WriteGloablLogParam gwlParamModel = new GlobalLog.WriteGloablLogParam("OTSFacadeBase.PostUploadFile");
            GlobalLogHelper.WriteGloablLog(gwlParamModel, NowGlobalLogState.StartLoad, "PostUploadFile开始加载",
                                         ex: null,
                                         new GlobalLog.GlobalLogParamModel("参数apiFunctionName", apiFunctionName),
                                         new GlobalLog.GlobalLogParamModel("urlParam", urlParam),
                                         new GlobalLog.GlobalLogParamModel("fileName", fileName),
                                         new GlobalLog.GlobalLogParamModel("fileStream", fileStream)
                                      );
            OTSResultData<string> re = new OTSResultData<string>();
            string restr = "";
            // postUrl is declared outside the try so the catch block can log it; if GetApi throws,
            // it is still empty at that point.
            string postUrl = "";
            try
            {
                bool netIsOk = false;
                ApiItem APItem = GetApi(apiFunctionName);
                bool isCipher = APItem.isCipher;
                // urlParam is appended without a separator, as in the GET and image helpers.
                postUrl = urlParam.IsNullOrEmpty() ? APItem.ApiUrl : "{0}{1}".StrFormat(APItem.ApiUrl, urlParam);
                GlobalLogHelper.WriteGloablLog(gwlParamModel, NowGlobalLogState.Log, "APItem ", null, new GlobalLog.GlobalLogParamModel("APItem", APItem), new GlobalLog.GlobalLogParamModel("postUrl", postUrl));
                // The stream is passed as received; its position and lifetime are left to the
                // caller.
                var result = NetHelper.UploadFile(postUrl, fileName, fileStream, out netIsOk);
                GlobalLogHelper.WriteGloablLog(gwlParamModel, NowGlobalLogState.Log, "result ", null, new GlobalLog.GlobalLogParamModel("result", result));
                if (netIsOk)
                {

                    if (isCipher)
                    {
                        // The upload envelope's data has a filePathUploaded member, so this path
                        // does not go through FacadeSecurity.OTS2C.
                        var reCipher = result.ToObject<OTSResultData<filePathUpload>>();
                        re.error = reCipher.error;
                        re.status = reCipher.status;
                        // This tests re.status after the copy above, which equals reCipher.status,
                        // so only status 1 fills re.data.
                        if (re.status == 1)
                        {
                            // re.data gets the JSON text that reCipher.data.ToJson produces from
                            // filePathUploaded; for other statuses only error and status reach the
                            // caller.
                            re.data = reCipher.data.ToJson(reCipher.data.filePathUploaded);
                            GlobalLogHelper.WriteGloablLog(gwlParamModel, NowGlobalLogState.Log, "netIsOk=true,isCipher=true,re.status == 1", null, new GlobalLog.GlobalLogParamModel("re.data", re.data));
                        }
                        restr = re.ToJson();
                        GlobalLogHelper.WriteGloablLog(gwlParamModel, NowGlobalLogState.Log, "netIsOk=true,isCipher=true ", null, new GlobalLog.GlobalLogParamModel("re", re));
                    }
                    else
                    {
                        // As in PostOTSApiResultData, a non-cipher response is returned verbatim.
                        restr = result;
                        GlobalLogHelper.WriteGloablLog(gwlParamModel, NowGlobalLogState.Log, "netIsOk=true,isCipher=false ", null, new GlobalLog.GlobalLogParamModel("result", result));
                    }
                }
                else
                {
                    // Network failure uses status -1 here, matching the GET and image helpers
                    // rather than the POST helper's -2.
                    re.error = result;
                    re.status = -1;
                    restr = re.ToJson();
                    GlobalLogHelper.WriteGloablLog(gwlParamModel, NowGlobalLogState.Log, "netIsOk=false,isCipher=false ", null, new GlobalLog.GlobalLogParamModel("re", re));
                }
            }
            catch (Exception ex)
            {
                // The target URL is logged as extra context instead of the API code, so failures
                // can be tied to the exact endpoint.
                LogHelper.WriteErrorLog("PostUploadFile()", 5, ex, postUrl);
                re.error = ex.Message;
                re.status = -2;
                restr = re.ToJson();
                GlobalLogHelper.WriteGloablLog(gwlParamModel, NowGlobalLogState.Log, "PostUploadFile()运行出错 ", ex, new GlobalLog.GlobalLogParamModel("re", re));
            }
            GlobalLogHelper.WriteGloablLog(gwlParamModel, NowGlobalLogState.EndLoad, "PostUploadFile()运行完成", null, new GlobalLog.GlobalLogParamModel("re", re));
            // restr is assigned on every path above, so the caller always receives a JSON string
            // or the raw response text.
            return restr;
        }
    }
}
