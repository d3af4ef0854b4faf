/*
 * Holds one static local file path string, null until assigned.
 */
namespace JaltaVio.OTSClient.AppData
{
    public class UploadFileToTencetData
    {
        /// <summary>
        /// 文件本地路径
        /// </summary>
        public static string filePath { get; set; }
    }
}
