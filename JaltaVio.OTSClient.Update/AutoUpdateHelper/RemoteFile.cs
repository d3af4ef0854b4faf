namespace JaltaVio.OTSClient.Update.AutoUpdateHelper
{
    /// <summary>
    /// 服务器文件清单（AutoupdateService.json）中的一项
    /// </summary>
    public class RemoteFile
    {
        public string Path { get; set; }
        public string Url { get; set; }
        public string LastVer { get; set; }
        public long Size { get; set; }
        public string FileMD5 { get; set; }
        public bool NeedRestart { get; set; }
    }
}
