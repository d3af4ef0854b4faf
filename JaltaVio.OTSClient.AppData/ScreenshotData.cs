/*
 * Holds one static Base64 screenshot string, null until assigned.
 */
namespace JaltaVio.OTSClient.AppData
{
    public class ScreenshotData
    {
        /// <summary>
        /// Base64校验图片
        /// </summary>
        public static string screenshotBase64 { get; set; }
    }
}
