using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace JaltaVio.OTSClient.Utils
{
    /// <summary>
    /// RSA 加解密（XML 格式 RSAKeyValue 密钥），超过一个分组的文本分段处理
    /// </summary>
    public static class Rsa
    {
        public static string Encrypt(string xmlKey, string text)
        {
            using (var rsa = new RSACryptoServiceProvider())
            {
                rsa.FromXmlString(xmlKey);
                var data = Encoding.UTF8.GetBytes(text);
                var block = rsa.KeySize / 8 - 11;
                var result = new List<byte>();
                for (var i = 0; i < data.Length; i += block)
                {
                    var part = new byte[Math.Min(block, data.Length - i)];
                    Array.Copy(data, i, part, 0, part.Length);
                    result.AddRange(rsa.Encrypt(part, false));
                }
                return Convert.ToBase64String(result.ToArray());
            }
        }

        public static string Decrypt(string xmlKey, string text)
        {
            using (var rsa = new RSACryptoServiceProvider())
            {
                rsa.FromXmlString(xmlKey);
                var data = Convert.FromBase64String(text);
                var block = rsa.KeySize / 8;
                var result = new List<byte>();
                for (var i = 0; i < data.Length; i += block)
                {
                    var part = new byte[Math.Min(block, data.Length - i)];
                    Array.Copy(data, i, part, 0, part.Length);
                    result.AddRange(rsa.Decrypt(part, false));
                }
                return Encoding.UTF8.GetString(result.ToArray());
            }
        }
    }
}
