using JaltaVio.OTSClient.Utils.Json;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace JaltaVio.OTSClient.Utils
{
    public static class FileHelper
    {
        /// <summary>
        /// 文件是否被其他进程占用
        /// </summary>
        public static bool IsFileInUseByWinAPI(string fileName)
        {
            if (!System.IO.File.Exists(fileName)) return false;
            try
            {
                using (new FileStream(fileName, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }
                return false;
            }
            catch (IOException)
            {
                return true;
            }
        }

        /// <summary>
        /// 对象以 JSON 加密后保存到本地文件
        /// </summary>
        public static void SaveLoaclFile(string path, object data, string key)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var plain = Encoding.UTF8.GetBytes(data.ToJson());
            using (var aes = CreateAes(key))
                System.IO.File.WriteAllBytes(path, aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length));
        }

        /// <summary>
        /// 读取 SaveLoaclFile 保存的文件
        /// </summary>
        public static T LoadLoaclFile<T>(string path, string key)
        {
            if (!System.IO.File.Exists(path)) return default(T);
            var data = System.IO.File.ReadAllBytes(path);
            using (var aes = CreateAes(key))
                return Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(data, 0, data.Length)).ToObject<T>();
        }

        private static Aes CreateAes(string key)
        {
            var aes = Aes.Create();
            using (var sha = SHA256.Create())
                aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(key));
            aes.IV = new byte[16];
            return aes;
        }
    }
}
