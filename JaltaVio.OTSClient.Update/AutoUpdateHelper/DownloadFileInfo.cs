namespace JaltaVio.OTSClient.Update.AutoUpdateHelper
{
    /// <summary>
    /// 要下载的文件
    /// </summary>
    public class DownloadFileInfo
    {
        public DownloadFileInfo(string url, string path, string lastVer, long size, string md5)
        {
            DownloadUrl = url;
            FileFullName = path;
            LastVer = lastVer;
            Size = size;
            FileMD5 = md5;
        }

        public string DownloadUrl { get; set; }
        /// <summary>
        /// 清单中的相对路径（扩展名前带“_”，如 a._dll）
        /// </summary>
        public string FileFullName { get; set; }
        public string LastVer { get; set; }
        public long Size { get; set; }
        public string FileMD5 { get; set; }
    }
}
