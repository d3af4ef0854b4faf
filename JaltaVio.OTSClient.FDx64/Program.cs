/*
 * Runs one face detection pass as a console process, logging its start, its end or its failure
 * through the global log helper. Crash handlers are registered first. log4net is then configured
 * from the application config file, and global logging is initialised before the first log entry
 * is written.
 */
using JaltaVio.OTSClient.Assist;
using JaltaVio.OTSClient.Utils.GlobalLog;
using log4net.Config;
using System;
using System.Threading;
using System.Windows.Forms;

namespace JaltaVio.OTSClient.FDx64
{
    class Program
    {
        static void Main(string[] args)
        {
            try
            {

                // Registered before any other setup, so an exception thrown later on any thread is
                // logged before the process ends.
                Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
                AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

                // The parameterless call reads log4net settings from the application config and
                // must run before the first log write.
                XmlConfigurator.Configure();

                GlobalLogHelper.initGlobalLogMode();

                WriteGloablLogParam writeLogParam = new WriteGloablLogParam("FDx64");

                try
                {
                    GlobalLogHelper.WriteGloablLog(writeLogParam, NowGlobalLogState.BusinessStart, "JaltaVio.OTSClient.FDx64开始运行", null);

                    // This runs synchronously, so the end entry is written only if detection
                    // returns without throwing.
                    Assist.Business.FDBusiness.ProcessDetectFace.StartDetect("");
                    GlobalLogHelper.WriteGloablLog(writeLogParam, NowGlobalLogState.BusinessEnd, "JaltaVio.OTSClient.FDx64结束运行", null);
                }
                catch (Exception e)
                {
                    GlobalLogHelper.WriteGloablLog(writeLogParam, NowGlobalLogState.BusinessEnd, "JaltaVio.OTSClient.FDx64运行异常", e);
                    Console.WriteLine(e.Message);
                }
            }
            catch
            {
            }
        }

        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            WriteGloablLogParam writeLogParam = new WriteGloablLogParam("CurrentDomain_UnhandledException");

            // When the thrown object is not an Exception, `as` yields null, and null is what gets
            // logged.
            var ex = e.ExceptionObject as Exception;

            GlobalLogHelper.WriteGloablLog(writeLogParam, NowGlobalLogState.BusinessEnd, "fd x64主函数结束", ex);

            // Ends the process with code 0, the same code a normal run returns.
            Environment.Exit(0);
        }

        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            WriteGloablLogParam writeLogParam = new WriteGloablLogParam("Application_ThreadException");

            var ex = e.Exception;

            GlobalLogHelper.WriteGloablLog(writeLogParam, NowGlobalLogState.BusinessEnd, "fd x64主函数结束", ex);

            Environment.Exit(0);
        }
    }
}
