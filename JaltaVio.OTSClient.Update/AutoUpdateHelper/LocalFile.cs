namespace JaltaVio.OTSClient.Update.AutoUpdateHelper
{
    /// <summary>
    /// 本地文件记录
    /// </summary>
    public class LocalFile
    {
        public string Path { get; set; }
        public string Url { get; set; }
        public string LastVer { get; set; }
        public long Size { get; set; }
        public string FileMD5 { get; set; }
        public bool NeedRestart { get; set; }
    }
}
