using JaltaVio.OTSClient.Assist.Business.FPBusiness;
using JaltaVio.OTSClient.Utils.GlobalLog;
using log4net.Config;

namespace JaltaVio.OTSClient.FPx64
{
    class Program
    {
        /// <summary>
        /// 进程路径获取主函数：各进程所在目录经 OTS_ProcessData 交给主程序的进程检查
        /// </summary>
        static void Main(string[] args)
        {
            XmlConfigurator.Configure();
            GlobalLogHelper.initGlobalLogMode();
            new FPBusiness().FPStart();
        }
    }
}
