using JaltaVio.OTSClient.AppData;
using JaltaVio.OTSClient.Utils;
using JaltaVio.OTSClient.Utils.Extend;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;

namespace JaltaVio.OTSClient.Service
{
    /// <summary>
    /// 本地页面服务（HttpListener）：按请求路径从 OTSHttpService.pageResourceData 取页面文件
    /// </summary>
    public static class NetHttpServer
    {
        public static void StartService()
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("{0}/".StrFormat(OTSHttpService.ServerHost));
            listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (listener.IsListening)
                    {
                        HttpListenerContext context = listener.GetContext();
                        ThreadPool.QueueUserWorkItem(_ => Answer(context));
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.WriteErrorLog("NetHttpServer.StartService()", ex);
                }
            }) { IsBackground = true }.Start();
        }

        private static void Answer(HttpListenerContext context)
        {
            try
            {
                var page = OTSHttpService.pageResourceData.FirstOrDefault(p => p.filePath == context.Request.Url.AbsolutePath);
                if (page == null)
                {
                    context.Response.StatusCode = 404;
                }
                else
                {
                    context.Response.ContentType = OTSHttpService.GetMime(Path.GetExtension(page.filePath));
                    context.Response.OutputStream.Write(page.fileBodyBytes, 0, page.fileBodyBytes.Length);
                }
                context.Response.Close();
            }
            catch (Exception ex) when (ex is HttpListenerException || ex is IOException)
            {
                //页面在回复写完前断开了连接
                LogHelper.WriteErrorLog("NetHttpServer.Answer()", ex);
                context.Response.Abort();
            }
        }
    }
}
