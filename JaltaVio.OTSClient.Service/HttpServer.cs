using JaltaVio.OTSClient.Utils;
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace JaltaVio.OTSClient.Service
{
    /// <summary>
    /// 基于 TcpListener 的简单 http 服务（HttpListener 不可用时的后备）
    /// </summary>
    public abstract class HttpServer
    {
        protected int port;

        /// <summary>
        /// 是否已开始监听
        /// </summary>
        public bool isListenerRun { get; private set; }

        public HttpServer(int port)
        {
            this.port = port;
        }

        public void listen()
        {
            try
            {
                TcpListener listener = new TcpListener(IPAddress.Loopback, port);
                listener.Start();
                isListenerRun = true;
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    ThreadPool.QueueUserWorkItem(_ => process(client));
                }
            }
            catch (Exception ex)
            {
                isListenerRun = false;
                LogHelper.WriteErrorLog("HttpServer.listen()", ex);
            }
        }

        private void process(TcpClient client)
        {
            try
            {
                using (client)
                using (NetworkStream stream = client.GetStream())
                {
                    StreamReader reader = new StreamReader(stream);
                    string[] request = (reader.ReadLine() ?? "").Split(' ');
                    while (!string.IsNullOrEmpty(reader.ReadLine()))
                    {
                        //跳过请求头
                    }
                    if (request.Length > 1)
                    {
                        handleGETRequest(request[1].Split('?')[0], stream);
                    }
                }
            }
            catch (IOException ex)
            {
                LogHelper.WriteErrorLog("HttpServer.process()", ex);
            }
        }

        /// <summary>
        /// 回复一个 GET 请求
        /// </summary>
        public abstract void handleGETRequest(string url, Stream output);
    }
}
