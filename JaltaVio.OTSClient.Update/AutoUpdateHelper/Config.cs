using System.Collections.Generic;

namespace JaltaVio.OTSClient.Update.AutoUpdateHelper
{
    /// <summary>
    /// 更新配置：服务器上的文件清单地址和本地文件记录
    /// </summary>
    public class Config
    {
        /// <summary>
        /// 服务器上 AutoupdateService.json 的地址
        /// </summary>
        public string ServerUrl { get; set; }

        /// <summary>
        /// 本地文件记录表
        /// </summary>
        public List<LocalFile> UpdateFileList { get; set; } = new List<LocalFile>();

        public static Config LoadConfig(string url)
        {
            return new Config { ServerUrl = url };
        }
    }
}
