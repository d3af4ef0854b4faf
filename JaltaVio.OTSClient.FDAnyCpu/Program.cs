using JaltaVio.OTSClient.Assist.Business.FDBusiness;
using JaltaVio.OTSClient.Utils.GlobalLog;
using log4net.Config;

namespace JaltaVio.OTSClient.FDAnyCpu
{
    class Program
    {
        /// <summary>
        /// 人脸检测V2主函数（faceDetectType 为 v2 时主程序启动本程序）
        /// </summary>
        static void Main(string[] args)
        {
            XmlConfigurator.Configure();
            GlobalLogHelper.initGlobalLogMode();
            ProcessDetectFace.StartDetectV2();
        }
    }
}
