/*
 * Runs the 32-bit face detection as a standalone process. It first hooks handlers for unhandled
 * exceptions, then loads log4net configuration and sets up global logging, then runs detection
 * between a start entry and an end entry. An exception thrown by detection is logged and its
 * message printed to the console. An exception that reaches either handler is logged, and the
 * process then exits with code 0.
 */
using JaltaVio.OTSClient.Assist.Business.FDBusiness;
using JaltaVio.OTSClient.Utils.GlobalLog;
using log4net.Config;
using System;
using System.Windows.Forms;

namespace JaltaVio.OTSClient.FDx86
{
    class Program
    {
        /// <summary>
        /// 人脸检测32位主函数
        /// </summary>
        static void Main(string[] args)
        {
            //捕获全局异常
            Application.ThreadException += Application_ThreadException;
            // Both handlers are attached before logging is configured, so a failure during setup
            // still reaches a handler.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            //log4net配置读取
            XmlConfigurator.Configure();

            //初始化全局日志组件配置
            GlobalLogHelper.initGlobalLogMode();
            WriteGloablLogParam writeGloablLog = new WriteGloablLogParam("FDx86");
            try
            {
                GlobalLogHelper.WriteGloablLog(writeGloablLog, NowGlobalLogState.Read, "JaltaVio.OTSClient.FDx86开始运行");
                ProcessDetectFace.StartDetect("");
                // The end entry is written only if StartDetect returns without throwing.
                GlobalLogHelper.WriteGloablLog(writeGloablLog, NowGlobalLogState.End, "JaltaVio.OTSClient.FDx86结束运行");
            }
            catch (Exception ex)
            {
                //全局日志记录异常
                GlobalLogHelper.WriteGloablLog(writeGloablLog, NowGlobalLogState.End, "JaltaVio.OTSClient.FDx86运行异常", ex);
                System.Console.WriteLine(ex.Message);
            }
        }

        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            WriteGloablLogParam writeGloablLog = new WriteGloablLogParam("CurrentDomain_UnhandledException");
            var ex = e.ExceptionObject as Exception;
            GlobalLogHelper.WriteGloablLog(writeGloablLog, NowGlobalLogState.End, "fd x86主函数结束", ex);
            // Exit code 0 matches a normal return from Main, so a caller sees a crash and a clean
            // run alike.
            System.Environment.Exit(0);
        }

        /// <summary>
        /// 程序异常处理
        /// </summary>
        private static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            // This event fires only for exceptions raised on a Windows Forms message-loop thread.
            WriteGloablLogParam writeGloablLog = new WriteGloablLogParam("Application_ThreadException");
            var ex = e.Exception as Exception;
            GlobalLogHelper.WriteGloablLog(writeGloablLog, NowGlobalLogState.End, "fd x86主函数结束", ex);
            System.Environment.Exit(0);
        }
    }
}
