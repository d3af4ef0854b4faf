using System.Security.Cryptography;
using System.Text;

namespace JaltaVio.OTSClient.Utils
{
    public static class SecurityHelper
    {
        /// <summary>
        /// 字符串的 MD5（32 位小写十六进制）
        /// </summary>
        public static string GetStrMD5(string str)
        {
            using (var md5 = MD5.Create())
            {
                var sb = new StringBuilder();
                foreach (var b in md5.ComputeHash(Encoding.UTF8.GetBytes(str ?? "")))
                    sb.Append(b.ToString("x2"));
                return sb.ToString();
            }
        }
    }
}
