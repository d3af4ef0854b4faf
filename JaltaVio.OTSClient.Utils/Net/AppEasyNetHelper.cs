using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text;

namespace JaltaVio.OTSClient.Utils.Net
{
    /// <summary>
    /// 带超时的简单下载
    /// </summary>
    public static class AppEasyNetHelper
    {
        public static string DownLoadString(string url, ref bool isOk, int timeout)
        {
            var bytes = Download(url, ref isOk, timeout);
            return isOk ? Encoding.UTF8.GetString(bytes) : "";
        }

        public static Bitmap DownloadImageData(string url, ref bool isOk, int timeout)
        {
            var bytes = Download(url, ref isOk, timeout);
            return isOk ? new Bitmap(Image.FromStream(new MemoryStream(bytes))) : null;
        }

        private static byte[] Download(string url, ref bool isOk, int timeout)
        {
            try
            {
                var request = WebRequest.Create(url);
                request.Timeout = timeout;
                using (var response = request.GetResponse())
                using (var ms = new MemoryStream())
                {
                    response.GetResponseStream().CopyTo(ms);
                    isOk = true;
                    return ms.ToArray();
                }
            }
            catch (Exception)
            {
                isOk = false;
                return null;
            }
        }
    }
}
