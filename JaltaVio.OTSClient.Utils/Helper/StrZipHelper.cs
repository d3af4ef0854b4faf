using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace JaltaVio.OTSClient.Utils
{
    public static class StrZipHelper
    {
        /// <summary>
        /// 字符串 GZip 压缩后转 Base64
        /// </summary>
        public static string CompressString(string str)
        {
            var bytes = Encoding.UTF8.GetBytes(str ?? "");
            using (var ms = new MemoryStream())
            {
                using (var gzip = new GZipStream(ms, CompressionMode.Compress))
                    gzip.Write(bytes, 0, bytes.Length);
                return Convert.ToBase64String(ms.ToArray());
            }
        }
    }
}
