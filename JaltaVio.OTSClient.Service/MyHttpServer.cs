using JaltaVio.OTSClient.Utils.Extend;
using System.IO;
using System.Linq;
using System.Text;

namespace JaltaVio.OTSClient.Service
{
    /// <summary>
    /// 页面服务（socket 方式）：按路径从 OTSHttpService.pageResourceData 取页面文件
    /// </summary>
    public class MyHttpServer : HttpServer
    {
        public MyHttpServer(int port) : base(port)
        {
        }

        public override void handleGETRequest(string url, Stream output)
        {
            var page = OTSHttpService.pageResourceData.FirstOrDefault(p => p.filePath == url);
            byte[] body = page == null ? new byte[0] : page.fileBodyBytes;
            string head = page == null ? "HTTP/1.1 404 Not Found\r\n" : "HTTP/1.1 200 OK\r\nContent-Type: {0}\r\n".StrFormat(OTSHttpService.GetMime(Path.GetExtension(url)));
            byte[] headBytes = Encoding.UTF8.GetBytes(head + "Content-Length: {0}\r\nConnection: close\r\n\r\n".StrFormat(body.Length));
            output.Write(headBytes, 0, headBytes.Length);
            output.Write(body, 0, body.Length);
        }
    }
}
