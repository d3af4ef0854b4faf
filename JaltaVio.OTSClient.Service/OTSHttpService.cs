/*
 * Loads the app's page resources from the SQLite resource database and starts a local HTTP server
 * for them. StartService reads every row of tab_r_pageResourceData into pageResourceData, decoding
 * each base64 body into bytes, and fills the extension-to-MIME table that GetMime reads. It then
 * picks a free TCP port through SetPort and tries NetHttpServer, falling back to MyHttpServer on
 * its own thread. ServerHost always reflects whichever port SetPort stored last.
 */
using JaltaVio.OTSClient.AppData;
using JaltaVio.OTSClient.Business.LocalDB;
using JaltaVio.OTSClient.Model.SQLite.appResourceDB;
using JaltaVio.OTSClient.Utils;
using JaltaVio.OTSClient.Utils.Extend;
using JaltaVio.OTSClient.Utils.GlobalLog;
using JaltaVio.OTSClient.Utils.Net;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Net;
using System.Threading;

namespace JaltaVio.OTSClient.Service
{
    public static class OTSHttpService
    {
        /// <summary>
        /// Stays null until StartService has loaded the resource table; it is replaced on each
        /// successful load.
        /// </summary>
        public static List<tab_r_pageResourceData> pageResourceData { get; private set; }

        /// <summary>
        ///设置端口 
        /// </summary>
        /// <returns></returns>
        public static void SetPort()
        {
            WriteGloablLogParam logParam = new WriteGloablLogParam($"{nameof(OTSHttpService)}.{nameof(SetPort)}()");                       
            GlobalLogHelper.WriteGloablLog(logParam, NowGlobalLogState.Info, $"设置端口");
            // The search starts from 55889; the result is stored globally, where ServerHost and
            // the fallback server read it.
            AppConfigData.appHttpPort= FreePort.FindNextAvailableTCPPort(55889);
            GlobalLogHelper.WriteGloablLog(logParam, NowGlobalLogState.Info, $"设置端口完成",null, new GlobalLogParamModel(
                "AppConfigData.appHttpPort " , AppConfigData.appHttpPort
                ));
        }

        /// <summary>
        /// The key is lowercased and must include the leading dot, so ".PNG" yields "image/png".
        /// Unknown extensions, or any call before StartService fills the table, yield
        /// application/octet-stream.
        /// </summary>
        public static string GetMime(string key)
        {
            string returnStr = "application/octet-stream";
            if (mimeList.Keys.Any(p => p == key.ToLower()))
            {
                returnStr = mimeList[key.ToLower()];
            }
            return returnStr;
            
        }

        public static string ServerHost
        {
            get
            {
                return "http://localhost:{0}".StrFormat(AppConfigData.appHttpPort);
            }
        }

        public static Thread serviceThread = null;
        public static Dictionary<string, string> mimeList = new Dictionary<string, string>();
        public static bool StartService()
        {
            bool isStartHttpServerSuccess = false;
            try
            {
                // Clearing first lets StartService run again, because Add throws on a key that is
                // already present.
                mimeList.Clear();
                mimeList.Add(".html", "text/html;charset=utf-8");
                mimeList.Add(".htm", "text/html;charset=utf-8");
                mimeList.Add(".js", "application/x-javascript;charset=utf-8");
                mimeList.Add(".jpg", "image/jpeg");
                mimeList.Add(".gif", "image/gif");
                mimeList.Add(".png", "image/png");
                mimeList.Add(".ico", "image/x-icon");
                mimeList.Add(".css", "text/css;charset=utf-8");
                mimeList.Add(".mp3", "audio/x-mpeg");
                mimeList.Add(".mp4", "video/mp4");
                mimeList.Add(".woff", "font/woff");
                mimeList.Add(".woff2", "font/woff2");
                mimeList.Add(".ttf", "application/octet-stream");
                mimeList.Add(".map", "font/woff2");
                mimeList.Add(".jsp", "application/x-javascript;charset=utf-8");
                WriteGloablLogParam logParam = new WriteGloablLogParam($"{nameof(OTSHttpService)}.startService()");
                SQLiteHelper sh = new SQLiteHelper(SqliteDBConfig.AppResourceDBConfig, false);
                GlobalLogHelper.WriteGloablLog(logParam, NowGlobalLogState.Debug, $"SqliteDBConfig.AppResourceDBConfig资源文件路径", null, new GlobalLogParamModel(
                    nameof(SqliteDBConfig.AppResourceDBConfig), SqliteDBConfig.AppResourceDBConfig
                    ));
                var rdata = sh.ExecuteQuery("select * from tab_r_pageResourceData");
                GlobalLogHelper.WriteGloablLog(logParam, NowGlobalLogState.Debug, $"获取资源文件", null, new GlobalLogParamModel(
                    "rdata", rdata
                    ));
                // The rows are materialised into a list here so the loop below can attach decoded
                // bytes to the same objects that later readers see.
                pageResourceData = rdata.DataTableToList<tab_r_pageResourceData>().ToList();
                foreach (var fin in pageResourceData)
                {
                    // If a body is not valid base64, this throws. The outer catch then turns that
                    // into a false result, and the list stays partly decoded.
                    fin.fileBodyBytes = Convert.FromBase64String(fin.fileBody);
                    GlobalLogHelper.WriteGloablLog(logParam, NowGlobalLogState.Debug, $"fin.fileBodyBytes", null, new GlobalLogParamModel(
                    "fin.fileBodyBytes", fin.fileBodyBytes
                    ));
                }
                GlobalLogHelper.WriteGloablLog(logParam,NowGlobalLogState.Info, $"OTSHttpService类中startService开始加载");

                SetPort();
                // A port of 0 means no port was found. The exception goes to the outer catch, so
                // the method returns false.
                if (AppConfigData.appHttpPort == 0)
                {
                    GlobalLogHelper.WriteGloablLog(logParam, NowGlobalLogState.Debug, $"AppConfigData.appHttpPort == 0,未设置端口");
                    throw new Exception("未设置端口");
                }

                bool isNewServerRunSuccess = false;
                if (HttpListener.IsSupported)
                {
                    // Up to five attempts are made. After each failure a new port is chosen before
                    // the next try, since the failure may come from the port being taken.
                    for (int i = 0; i < 5; i++)
                    {
                        try
                        {
                            NetHttpServer.StartService();
                            isNewServerRunSuccess = true;
                            break;
                        }
                        catch (Exception ex)
                        {
                            GlobalLogHelper.WriteGloablLog(logParam, NowGlobalLogState.Debug, $"HttpListener异常{ex.Message}");
                            SetPort();
                        }
                    }
                   
                }

                
                // This path runs when HttpListener is unsupported or all five attempts failed. It
                // picks a port again and runs MyHttpServer.listen on a new thread kept in
                // serviceThread.
                if (!isNewServerRunSuccess)
                {
                    SetPort();
                    HttpServer httpServer = new MyHttpServer(AppConfigData.appHttpPort);
                    serviceThread = new Thread(httpServer.listen);
                    serviceThread.Start();


                    // The loop polls up to three times with 3000 ms sleeps, so it waits about nine
                    // seconds at most. It stops early once the listener reports it is running.
                    for (int i = 0; i < 3; i++)
                    {
                        if (httpServer.isListenerRun)
                        {
                            break;
                        }
                        System.Threading.Thread.Sleep(3000);
                    }
                    // On timeout the method returns false, but the listening thread has already
                    // been started and is left as it is.
                    if (!httpServer.isListenerRun)
                    {
                        isStartHttpServerSuccess = false;
                        return isStartHttpServerSuccess;
                    }
                }
                GlobalLogHelper.WriteGloablLog(logParam, NowGlobalLogState.Debug, $"httpServer.listen监听已经开始");
                // Reached only when NetHttpServer started or the fallback listener reported it was
                // running.
                isStartHttpServerSuccess = true;
            }
            catch 
            {
                // Any exception in setup, loading or startup ends here, so callers only ever see
                // false and never an exception.
                isStartHttpServerSuccess = false;               
            }
            return isStartHttpServerSuccess;
        }
    }
}
