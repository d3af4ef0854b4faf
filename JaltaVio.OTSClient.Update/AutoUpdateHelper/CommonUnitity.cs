using JaltaVio.OTSClient.AppData;
using JaltaVio.OTSClient.Utils;
using JaltaVio.OTSClient.Utils.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace JaltaVio.OTSClient.Update.AutoUpdateHelper
{
    public class CommonUnitity
    {
        /// <summary>
        /// 本次已下载（已替换）的文件，回滚时用
        /// </summary>
        public static List<DownloadFileInfo> gdownloadFileList = new List<DownloadFileInfo>();

        public static string GetMD5HashFromFile(string fileName)
        {
            using (var md5 = MD5.Create())
            using (var fs = File.OpenRead(fileName))
            {
                var sb = new StringBuilder();
                foreach (var b in md5.ComputeHash(fs))
                    sb.Append(b.ToString("x2"));
                return sb.ToString();
            }
        }

        /// <summary>
        /// 带上启动参数重新启动程序
        /// </summary>
        public static void RestartApplication()
        {
            AppConfigData.ClientStartParm.pid = Process.GetCurrentProcess().Id;
            AppHelper.StartProcess(Application.ExecutablePath, new string[] { AppConfigData.ClientStartParm.ToJson().Replace("\"", "'") }, false);
            Environment.Exit(0);
        }
    }
}
