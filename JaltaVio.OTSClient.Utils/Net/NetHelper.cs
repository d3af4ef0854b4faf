/*
 * Wraps the client's HTTP traffic in static helpers built on WebClient and HttpWebRequest: form or
 * JSON posts, GET downloads, PUT and multipart file uploads, and a process-wide TLS setup. The
 * cookie-aware methods take the shared container from CookiesHelper.GetCookies before a request
 * and hand the client's container back to CookiesHelper.RefreshCookies after a success, so session
 * cookies carry across calls. Most methods log start, progress and end through GlobalLogHelper and
 * report success through an out flag, but they differ on failure: some rethrow, some return the
 * exception message, some return an empty array. GetResponseStreamStr turns a WebException and the
 * current cookies into a text dump for LogHelper, and InitialSecurityProtocol changes
 * ServicePointManager globals that affect connections opened after it runs.
 */
using JaltaVio.OTSClient.Utils.Extend;
using JaltaVio.OTSClient.Utils.GlobalLog;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

namespace JaltaVio.OTSClient.Utils.Net
{
    /// <summary>
    /// 网络访问类。
    /// </summary>
    public static class NetHelper
    {
        /// <summary>
        /// 初始化安全选项
        /// </summary>
        [System.Security.SecurityCritical]
        [System.Security.SecuritySafeCritical]
        public static void InitialSecurityProtocol()
        {
            // Both settings are global to ServicePointManager; any exception here is swallowed so
            // the protocol selection below still runs.
            try
            {
                ServicePointManager.Expect100Continue = true;
                // Accepts a server certificate only when SslPolicyErrors reports nothing; a name
                // mismatch, chain error or missing certificate rejects the connection.
                ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) =>
                {
                    return errors == SslPolicyErrors.None;
                };
            }
            catch { }//兼容性Win7的写法，如果出现异常也不影响下面的代码

            try
            {
                // Tries the widest flag combination first as a raw SecurityProtocolType value; if
                // the runtime rejects it, each catch falls back to a narrower set of named
                // protocols, ending with Ssl3 and Tls and then giving up silently.
                ServicePointManager.SecurityProtocol = (SecurityProtocolType)(0x3000 | 0xc0 | 0xc00 | 0x300 | 0x30);
            }
            catch (Exception)
            {
                try
                {
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                }
                catch (Exception)
                {
                    try
                    {
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls | SecurityProtocolType.Tls11;
                    }
                    catch (Exception)
                    {
                        try
                        {
                            ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls;
                        }
                        catch (Exception)
                        {
                            //ignore
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 以POST方式发送网络请求。
        /// </summary>
        /// <param name="Url">网络连接</param>
        /// <param name="Data">发送的数据</param>
        /// <param name="IsReturn">是否需要得到请求信息</param>        
        public static string SetPostData(string Url, string Data, bool IsReturn, out bool netIsOk)
        {
            // Fixed to POST, so Data goes out form-encoded and the response text is returned only
            // when IsReturn is true.
            return SetPostData(Url, "POST", Data, IsReturn, out netIsOk);
        }

        public static string SetGetData(string Url, string Data, bool IsReturn, out bool netIsOk)
        {
            // Fixed to GET; on this path the shared overload ignores IsReturn and always returns
            // the downloaded text, while Data is only encoded and logged, not sent.
            return SetPostData(Url, "GET", Data, IsReturn, out netIsOk);
        }

        /// <summary>
        /// 以模拟POST表单方式发送网络请求。
        /// </summary>
        /// <param name="Url">网络连接</param>
        /// <param name="Data">发送的数据</param>
        /// <param name="IsReturn">是否需要得到请求信息</param>        
        public static string SetPostData(string Url, string method, string Data, bool IsReturn, out bool netIsOk)
        {
            // One log parameter object ties together the start, progress and end entries of this
            // call.
            WriteGloablLogParam writeLogParam = new WriteGloablLogParam("NetHelper.SetPostData");
            GlobalLogHelper.WriteGloablLog(writeLogParam, NowGlobalLogState.启动, "SetPostData开始加载", null,
                    new GlobalLogParamModel("Url", Url),
                    new GlobalLogParamModel("method", method),
                    new GlobalLogParamModel("Data", Data),
                    new GlobalLogParamModel("IsReturn", IsReturn));

            // Stays empty unless a response is read or an exception message replaces it; a POST
            // with IsReturn false therefore returns an empty string on success.
            string responseData = string.Empty;
            try
            {
                // The client is seeded with the shared cookie container so the request carries the
                // current session.
                using (WebClientHelper webClient = new WebClientHelper(CookiesHelper.GetCookies()))
                {
                    string postData =  Data;
                    // GetBytes throws on a null Data, which the generic catch below turns into a
                    // returned message with netIsOk false.
                    byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(postData);
                    GlobalLogHelper.WriteGloablLog(writeLogParam, NowGlobalLogState.运行中, "postData",null, new GlobalLogParamModel("postData", byteArray));
                    string url = Url;
                    // Only the exact strings POST and GET are handled; any other method sends
                    // nothing but still refreshes cookies and reports success with an empty
                    // result.
                    if (method == "POST") { //POST 方式提交                    
                        webClient.ContentType = "application/x-www-form-urlencoded";
                        // No form encoding of key=value pairs happens here, so Data is sent
                        // exactly as given, as UTF-8 bytes under the form-urlencoded content type.
                        byte[] responseArray = webClient.UploadData(url, method, byteArray);//以Post提交                   
                        GlobalLogHelper.WriteGloablLog(writeLogParam, NowGlobalLogState.运行中, "method == POST, responseData",null, new GlobalLogParamModel("responseData", responseArray));
                        if (IsReturn)
                        {
                            responseData = Encoding.UTF8.GetString(responseArray);
                            GlobalLogHelper.WriteGloablLog(writeLogParam, NowGlobalLogState.运行中, " method == POST,IsReturn=true",null, new GlobalLogParamModel("srcString", responseData));
                        }
                    }
                    else if (method == "GET") { //GET 方式提交
                        responseData = webClient.DownloadString(url);
                        GlobalLogHelper.WriteGloablLog(writeLogParam, NowGlobalLogState.运行中, " method == GET",null, new GlobalLogParamModel("srcString", responseData));
                    }
                    // Reached only after the request finished without throwing; it hands any
                    // cookies the server set back to the shared store for later calls.
                    CookiesHelper.RefreshCookies(webClient.CookieContainer);

                    netIsOk = true;
                }
            }
            catch (WebException webEx)
            {
                // Transport and HTTP status failures are logged with the response body and cookie
                // dump from GetResponseStreamStr, then rethrown, so callers see the WebException
                // rather than a return value.
                LogHelper.WriteErrorLog("SetPostByte.WebException()", 8, webEx, GetResponseStreamStr(webEx, CookiesHelper.GetCookies()), false);

                netIsOk = false;
                throw;
            }
            catch (Exception ex)
            {
                // Any other exception is swallowed: its message becomes the return value, and
                // netIsOk false is the only sign that the text is not a server response.
                responseData = ex.Message;
                LogHelper.WriteErrorLog("SetPostData()", 8, ex, Url, false);

                netIsOk = false;
                GlobalLogHelper.WriteGloablLog(writeLogParam, NowGlobalLogState.运行中, "SetPostData()出现异常",ex, new GlobalLogParamModel("srcString", responseData));
            }
            GlobalLogHelper.WriteGloablLog(writeLogParam, NowGlobalLogState.结束, "SetPostData()运行结束",null);           
            return responseData;
        }

        /// <summary>
        /// 以POST方式发送网络请求。
        /// </summary>
        /// <param name="Url">网络连接</param>
        /// <param name="Data">发送的数据</param>
        /// <param name="IsReturn">是否需要得到请求信息</param>
        public static byte[] SetPostByte(string Url, string Data, bool IsReturn, out bool netIsOk)
        {
            // Fixed to POST; the shared overload sends Data as JSON and returns the raw response
            // bytes.
            return SetPostByte(Url, "POST", Data, IsReturn, out netIsOk);
        }

        /// <summary>
        /// Sends Data as a UTF-8 JSON body with any verb and returns the raw response bytes; unlike
        /// SetPostData, every failure is rethrown after logging, so a returned array always comes
        /// from a completed request.
        /// </summary>
        public static byte[] SetPostByte(string Url, string method, string Data, bool IsReturn, out bool netIsOk)
        {
            WriteGloablLogParam writeLogParam = new WriteGloablLogParam("NetHelper.SetPostByte");
            GlobalLogHelper.WriteGloablLog(writeLogParam, NowGlobalLogState.启动, "SetPostByte开始加载", null,
                    new GlobalLogParamModel("Url", Url),
                    new GlobalLogParamModel("method", method),
                    new GlobalLogParamModel("Data", Data),
                    new GlobalLogParamModel("IsReturn", IsReturn));

            try
            {
                using (WebClientHelper webClient = new WebClientHelper(CookiesHelper.GetCookies()))
                {
                    string postData = Data;
                    byte[] byteArray = Encoding.UTF8.GetBytes(postData);
                    GlobalLogHelper.WriteGloablLog(writeLogParam, NowGlobalLogState.运行中, " postData", null, new GlobalLogParamModel("postData", byteArray));
                    webClient.Headers.Add("Content-Type", "application/json");
                    string url = Url;
                    // UploadData is used for every verb, so method values such as PUT or DELETE
                    // also carry the JSON body.
                    byte[] responseArray = webClient.UploadData(url, method, byteArray);
                    GlobalLogHelper.WriteGloablLog(writeLogParam, NowGlobalLogState.运行中, " responseData",null, new GlobalLogParamModel("responseData", responseArray));
                    GlobalLogHelper.WriteGloablLog(writeLogParam, NowGlobalLogState.结束, " SetPostByte()运行结束",null);
                    // Cookies set by the server are passed back to the shared store only on this
                    // success path.
                    CookiesHelper.RefreshCookies(webClient.CookieContainer);
                    netIsOk = true;
                    return responseArray;
                }
            }
            catch (WebException webEx)
            {
                LogHelper.WriteErrorLog("SetPostByte.WebException()", 8, webEx, GetResponseStreamStr(webEx, CookiesHelper.GetCookies()), false);

                netIsOk = false; throw;
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrorLog("SetPostByte()", 8, ex, Url, false);
                netIsOk = false;
                GlobalLogHelper.WriteGloablLog(writeLogParam, NowGlobalLogState.结束, " SetPostByte()出现异常", ex, new GlobalLogParamModel("Url", Url));
                // Rethrown like the WebException case; only the log entries differ, this one
                // carrying the Url instead of the response dump.
                throw;
            }
        }


        /// <summary>
        /// 以PUT方式发送网络请求。
        /// </summary>
        /// <param name="Url">网络连接</param>
        /// <param name="FilePath">上传的文件路径</param>
        /// <param name="ContentType">内容类型</param>
        /// <param name="result">返回结果或错误信息</param>
        /// <returns></returns>
        public static bool SetPutFile(string Url, string FilePath, string ContentType, out string result)
        {
            // These defaults hold until the upload completes: result stays "error" and the return
            // value false unless an exception message replaces result.
            result = "error";
            var b = false;
            try
            {
                var file = File.ReadAllBytes(FilePath);

                // A plain WebClient is used, so this request neither sends nor updates the shared
                // cookies.
                using (WebClient webClient = new WebClient())
                {
                    webClient.Encoding = Encoding.UTF8;
                    webClient.Headers.Add(HttpRequestHeader.ContentType, ContentType);
                    // The file at FilePath is sent with the PUT verb under the caller's content
                    // type, and the response bytes are decoded as UTF-8 into result.
                    var returnData = webClient.UploadFile(Url, "PUT", FilePath);
                    //返回结果
                    result = Encoding.UTF8.GetString(returnData);
                    b = true;
                }
            }
            catch (Exception ex)
            {
                // Every failure, including a missing file or a network error, is reported through
                // result and a false return, never thrown.
                result = ex.Message;
            }

            return b;
        }


        /// <summary>
        /// Builds a multi-line text report for error logging: first every cookie held by the
        /// container, then the WebException status, source, response URI and body. It does not
        /// throw; each failure is written into the report as a line instead.
        /// </summary>
        private static string GetResponseStreamStr(WebException we, CookieContainer cc)
        {
            var sb = new StringBuilder();//WebException中的信息，包括WebException.Response.GetResponseStream内容
            try
            {
                sb.AppendLine("WebExceptionCookie");
                if (cc != null)
                {
                    // Reads the container's private m_domainTable field by reflection, then each
                    // entry's private m_list, to reach every stored CookieCollection without
                    // knowing the domains; if the fields are absent or of another type, the cast
                    // or lookup throws and the catch records that error in place of the cookies.
                    try
                    {
                        //获取内部Hashtable对象。remarks:通过反射得到内部的Hashtable对象
                        Hashtable table = (Hashtable)cc.GetType().InvokeMember("m_domainTable",
                          BindingFlags.NonPublic | BindingFlags.GetField |
                          BindingFlags.Instance, null, cc, new object[] { });
                        foreach (object pathList in table.Values)
                        {
                            //获取内部SortedList
                            SortedList lstCookieCol = (SortedList)pathList.GetType().InvokeMember(
                                "m_list", BindingFlags.NonPublic | BindingFlags.GetField
                                | BindingFlags.Instance, null, pathList, new object[] { });

                            foreach (CookieCollection colCookies in lstCookieCol.Values)
                            {
                                foreach (System.Net.Cookie c in colCookies)
                                {
                                    // Each cookie is written on its own line using its ToString
                                    // form.
                                    sb.AppendLine(c.ToString());
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        sb.AppendLine("WebException cookies error {0}".StrFormat(ex.Message));
                    }
                }
                else
                {
                    sb.AppendLine("Cookies is null");
                }

                sb.AppendLine("WebException");
                if (we != null)
                {
                    sb.AppendLine("Status:{0}".StrFormat(we.Status.ToString()));
                    sb.AppendLine("Source:{0}".StrFormat(we.Source.ToString()));

                    // Response is null when no HTTP reply arrived, such as on a name resolution
                    // failure or timeout, so only the status and source are reported then.
                    if (we.Response != null)
                    {
                        sb.AppendLine("ResponseUri:{0}".StrFormat(we.Response.ResponseUri.ToString()));
                        var rs = we.Response.GetResponseStream();
                        // The body is read only when a stream exists and reports a non-zero
                        // Length; an exception from Length or the read falls to the outer catch,
                        // which appends its message.
                        if (rs != null && rs.Length > 0)
                        {
                            var logstr = new StreamReader(rs).ReadToEnd();
                            // The body text is passed through StringHelper.NoHTML before it goes
                            // into the report.
                            logstr = StringHelper.NoHTML(logstr);
                            sb.AppendLine("GetResponseStream:{0}".StrFormat(logstr));
                        }
                        else
                        {
                            sb.Append("WebException.Response.GetResponseStream is Null");
                        }
                    }
                    else
                    {
                        sb.AppendLine("WebException.Response is Null");
                    }
                }
                else
                {
                    sb.AppendLine("WebException is Null");
                }
            }
            catch (Exception ex)
            {
                sb.AppendLine("WebException error {0}".StrFormat(ex.Message));
            }

            return sb.ToString();
        }

        /// <summary>
        /// 根据URI地址获得文件二进制数组
        /// </summary>
        /// <param name="Url"></param>
        public static byte[] GetFileByte(string Url, out bool netIsOk)
        {
            WriteGloablLogParam writeLogParam = new WriteGloablLogParam("NetHelper.GetFileByte");
            GlobalLogHelper.WriteGloablLog(writeLogParam, NowGlobalLogState.启动, "GetFileByte开始加载", null,
                    new GlobalLogParamModel("Url", Url));

            try
            {
                using (WebClientHelper webClient = new WebClientHelper(CookiesHelper.GetCookies()))
                {
                    // A malformed Url throws UriFormatException here, which the generic catch
                    // turns into an empty array.
                    Uri uri = new Uri(Url);
                    GlobalLogHelper.WriteGloablLog(writeLogParam, NowGlobalLogState.运行中, "url",null, new GlobalLogParamModel("url", uri));
                    // The folder name is relative, so it is created under the process's current
                    // working directory.
                    string dir = "TemporaryInternetFiles";
                    if (!Directory.Exists(dir))
                        Directory.CreateDirectory(dir);
                    // A new GUID gives each call its own file, e.g. TemporaryInternetFiles/
                    // followed by the 36-character GUID text.
                    string tempFile = "{0}/{1}".StrFormat(dir, Guid.NewGuid().ToString());
                    GlobalLogHelper.WriteGloablLog(writeLogParam, NowGlobalLogState.运行中, "tempFile",null, new GlobalLogParamModel("tempFile", tempFile));
                    // Normally the path is new, so an empty file is written; UploadFile then posts
                    // that empty file, and the server's reply bytes are what the method returns.
                    if (File.Exists(tempFile))
                        File.Delete(tempFile);
                    else
                        File.WriteAllText(tempFile, "");
                    byte[] responseArray = webClient.UploadFile(uri, tempFile);
                    GlobalLogHelper.WriteGloablLog(writeLogParam, NowGlobalLogState.结束, "GetFileByte运行结束",null, new GlobalLogParamModel("responseData", responseArray));
                    netIsOk = true;
                    return responseArray;
                }
            }
            catch (WebException webEx)
            {
                // A WebException is logged with the response and cookie dump but, unlike
                // SetPostData, not rethrown; callers get an empty array with netIsOk false.
                LogHelper.WriteErrorLog("GetFileByte.WebException()", 8, webEx, GetResponseStreamStr(webEx, CookiesHelper.GetCookies()), false);

                netIsOk = false;
                return new byte[0];
            }
            catch (Exception ex)
            {
                // Other exceptions go only to the global log and also yield an empty array, so an
                // empty result alone does not separate success from failure; netIsOk does.
                netIsOk = false;
                GlobalLogHelper.WriteGloablLog(writeLogParam, NowGlobalLogState.结束, "GetFileByte出现异常", ex);
                return new byte[0];
            }
        }

        /// <summary>   
        /// 通过HTTP上传文件   
        /// </summary>   
        /// <param name="Uri">请求的连接</param>   
        /// <param name="fileName">保存的文件名，比如:(12345.jpg)</param>   
        /// <param name="fileStream">文件流</param>
        public static string UploadFile(string Uri, string fileName, System.IO.MemoryStream fileStream, out bool netIsOk)
        {
            WriteGloablLogParam writeLogParam = new WriteGloablLogParam("NetHelper.UploadFile");
            GlobalLogHelper.WriteGloablLog(writeLogParam, NowGlobalLogState.启动, "UploadFile开始加载", null,
                    new GlobalLogParamModel("Uri", Uri),
                    new GlobalLogParamModel("fileName", fileName),
                    new GlobalLogParamModel("fileStream", fileStream));

            // Built by hand with HttpWebRequest and no try/catch, so any exception from creating,
            // writing or reading the request reaches the caller, and netIsOk is then never set to
            // true.
            HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(Uri);
            httpRequest.CookieContainer = CookiesHelper.GetCookies();//设定cookies
            GlobalLogHelper.WriteGloablLog(writeLogParam, NowGlobalLogState.运行中, "httpRequest.CookieContainer",null, new GlobalLogParamModel("httpRequest.CookieContainer", httpRequest.CookieContainer));     
            // The boundary is ten dashes plus the current tick count in lowercase hex; the trailer
            // puts CRLF, two dashes, the boundary and two closing dashes after the file bytes.
            string boundary = "----------" + DateTime.Now.Ticks.ToString("x");
            byte[] boundaryBytes = System.Text.Encoding.ASCII.GetBytes("\r\n--" + boundary + "--\r\n");
            GlobalLogHelper.WriteGloablLog(writeLogParam, NowGlobalLogState.运行中, "boundaryBytes",null, new GlobalLogParamModel("boundaryBytes", boundaryBytes) , new GlobalLogParamModel("strBoundary", boundary));
            httpRequest.Method = "Post";
            httpRequest.Timeout = 120 * 1000;//120秒
            httpRequest.ContentType = "multipart/form-data; boundary=" + boundary;
            StringBuilder sb = new StringBuilder();
            sb.Append("--");
            sb.Append(boundary);
            sb.Append("\r\n");
            // Part header: the opening boundary line, a Content-Disposition naming the form field
            // Filedata with the caller's file name, a Content-Type line, and the blank line that
            // separates headers from the file bytes.
            sb.Append("Content-Disposition: form-data; name=\""+ "Filedata");
            sb.Append("\"; filename=\"");
            sb.Append(fileName);
            sb.Append("\"");
            sb.Append("\r\n");
            sb.Append("Content-Type: ");
            sb.Append("multipart/form-data;");
            sb.Append("\r\n");
            sb.Append("\r\n");
            string strPostHeader = sb.ToString();
            byte[] postHeaderBytes = Encoding.UTF8.GetBytes(strPostHeader);
            GlobalLogHelper.WriteGloablLog(writeLogParam, NowGlobalLogState.运行中, "postHeaderBytes",null, new GlobalLogParamModel("postHeaderBytes", postHeaderBytes));

            // ContentLength must equal the bytes written below; fileStream.Length counts the whole
            // stream while the copy loop reads from the current position, so the stream must be
            // positioned at its start for the count to match.
            long length = postHeaderBytes.Length + fileStream.Length + boundaryBytes.Length;
            httpRequest.ContentLength = length;
            GlobalLogHelper.WriteGloablLog(writeLogParam, NowGlobalLogState.运行中, "length",null, new GlobalLogParamModel("length", length)); 
           
            Stream requestStream = httpRequest.GetRequestStream();
          
            // 发送请求头部消息
            requestStream.Write(postHeaderBytes, 0, postHeaderBytes.Length);
           
            // Copies in chunks of up to 4096 bytes; e.g. a 10,000-byte stream gives a 4096-byte
            // buffer and reads of 4096, 4096 and 1808. An empty stream gives a zero-length buffer
            // whose first Read returns 0, so only header and trailer are sent.
            byte[] buffer = new byte[Convert.ToInt32(Math.Min(4096, (int)fileStream.Length))];
            int bytesRead = 0;
            while ((bytesRead = fileStream.Read(buffer, 0, buffer.Length)) != 0)
                requestStream.Write(buffer, 0, bytesRead);
            // 添加尾部边界 
            requestStream.Write(boundaryBytes, 0, boundaryBytes.Length);          
            
            // Closing the request stream completes the body; the caller's fileStream is closed
            // too, so it cannot be reused after the call.
            requestStream.Close();
            fileStream.Close();

            // GetResponse throws a WebException for HTTP error statuses, which propagates to the
            // caller.
            WebResponse responce = httpRequest.GetResponse();
            Stream s = responce.GetResponseStream();
            StreamReader sr = new StreamReader(s, System.Text.Encoding.UTF8);

            string strResponse = sr.ReadToEnd();
            GlobalLogHelper.WriteGloablLog(writeLogParam, NowGlobalLogState.运行中, "strResponse",null, new GlobalLogParamModel("strResponse", strResponse));

            sr.Close();
            s.Close();
            netIsOk = true;
            GlobalLogHelper.WriteGloablLog(writeLogParam, NowGlobalLogState.结束, "UploadFile运行结束",null);
            return strResponse;
        }

        /// <summary>
        /// 以JSON方式发送网络请求。
        /// </summary>
        /// <param name="Url">网络连接</param>
        /// <param name="Data">发送的数据</param>
        /// <param name="IsReturn">是否需要得到请求信息</param>        
        public static string SetPostData1(string Url, string method, string Data, bool IsReturn, out bool netIsOk)
        {
            WriteGloablLogParam writeLogParam = new WriteGloablLogParam("NetHelper.SetPostData1");
            GlobalLogHelper.WriteGloablLog(writeLogParam, NowGlobalLogState.启动, "SetPostData1开始加载", null,
                    new GlobalLogParamModel("Url", Url),
                    new GlobalLogParamModel("method", method),
                    new GlobalLogParamModel("Data", Data));

            string responseData = string.Empty;
            try
            {
                string postData = Data;

                byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(postData);
                GlobalLogHelper.WriteGloablLog(writeLogParam, NowGlobalLogState.运行中, "postData", null, new GlobalLogParamModel("postData", byteArray));
                string url = Url;

                // A new ThisWebClient gives 60-second request and read/write timeouts but carries
                // no shared cookies, which are neither sent nor refreshed on this path.
                ThisWebClient wClient = new ThisWebClient();
                wClient.Headers.Add("Content-Type", "application/json");
                byte[] responseArray = wClient.UploadData(url, method, byteArray);
                GlobalLogHelper.WriteGloablLog(writeLogParam, NowGlobalLogState.运行中, "responseData",null, new GlobalLogParamModel("responseData", responseArray));
                // Without IsReturn a successful call returns an empty string, as in SetPostData.
                if (IsReturn)
                {
                    responseData = Encoding.UTF8.GetString(responseArray);
                    GlobalLogHelper.WriteGloablLog(writeLogParam, NowGlobalLogState.运行中, "IsReturn=true ,srcString", null, new GlobalLogParamModel("srcString", responseData));
                }
                netIsOk = true;
            }
            catch (Exception ex)
            {
                // Failures on these two log endpoints differ from the others only in the final
                // true passed to LogHelper.WriteErrorLog; both paths return the exception message
                // with netIsOk false and never rethrow, WebException included.
                if (Url.Contains("/log/GetIsHaveLogMd5") || Url.Contains("/log/SaveMajorLogInfo"))
                {
                    responseData = ex.Message;
                    LogHelper.WriteErrorLog("SetPostData1", 8, ex, Url, true);
                    netIsOk = false;
                    GlobalLogHelper.WriteGloablLog(writeLogParam, NowGlobalLogState.运行中, "SetPostData1出现异常", ex, new GlobalLogParamModel("srcString", responseData));
                }
                else
                {
                    responseData = ex.Message;
                    LogHelper.WriteErrorLog("SetPostData1", 8, ex, Url, false);
                    netIsOk = false;
                    GlobalLogHelper.WriteGloablLog(writeLogParam, NowGlobalLogState.运行中, "SetPostData1出现异常", ex, new GlobalLogParamModel("srcString", responseData));
                }
               
            }
            GlobalLogHelper.WriteGloablLog(writeLogParam, NowGlobalLogState.结束, "SetPostData1运行结束", null, new GlobalLogParamModel("srcString", responseData));       
            return responseData;
        }
    }
    /// <summary>
    /// WebClient whose requests get a 60-second Timeout and ReadWriteTimeout in place of the
    /// defaults; SetPostData1 uses it for its JSON calls.
    /// </summary>
    class ThisWebClient : WebClient
    {
        /// <summary>
        /// Called by WebClient for each request it makes; the cast to HttpWebRequest holds for http
        /// and https addresses and throws InvalidCastException for other schemes such as file.
        /// </summary>
        protected override WebRequest GetWebRequest(Uri address)
        {
            //将getWebRequest方法返回的对象强制类型转换为HttpWebRequest类型，
            //之后才能访问Timeout属性
            var request = (HttpWebRequest)base.GetWebRequest(address);
            request.Timeout = 60 * 1000;//60秒
            request.ReadWriteTimeout = 60 * 1000;//60秒
            return request;

        }
    }
}
