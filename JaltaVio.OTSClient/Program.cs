using JaltaVio.OTSClient.AppData;
using JaltaVio.OTSClient.Model.App.AppModel;
using JaltaVio.OTSClient.OTSForm;
using JaltaVio.OTSClient.Utils.GlobalLog;
using JaltaVio.OTSClient.Utils.Json;
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace JaltaVio.OTSClient
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。参数为启动参数(JSON，引号写作单引号)
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            log4net.Config.XmlConfigurator.Configure();
            GlobalLogHelper.initGlobalLogMode();
            if (args.Length > 0 && !string.IsNullOrEmpty(args[0]))
            {
                AppConfigData.ClientStartParm = args[0].Replace("'", "\"").ToObject<ClientStartParmModel>();
            }
            //重新启动时启动参数带着原进程的 pid：原进程还在就结束它
            if (AppConfigData.ClientStartParm.pid > 0)
            {
                try { Process.GetProcessById(AppConfigData.ClientStartParm.pid).Kill(); } catch (Exception) { } // 已经退出
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new frm_FirstMain());
        }
    }
}
