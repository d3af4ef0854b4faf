/*
 * Holds static page settings: a capture delay kept as the string "0", answer temp-save switched on
 * with a period of 180, and a service-started flag.
 */
using JaltaVio.OTSClient.Model.App.MemoryFileModel;

namespace JaltaVio.OTSClient.AppData
{
    public class AppPageData
    {
        /// <summary>
        /// 截屏准备等待时间
        /// </summary>
        public static string delayTime { get; set; } = "0";
        /// <summary>
        /// 是否暂存客户端考生答案
        /// </summary>
        public static bool tempSaveAnswer { get; set; } = true;
        /// <summary>
        /// 暂存时长
        /// </summary>
        public static int tempSaveAnswerTime { get; set; } = 180;
        public static bool isCompleteStartService { get; set; } = false;
    }
}
