/*
 * Starts and keeps alive the background monitoring loops of the exam client: a face-check task,
 * and an anti-cheat stage made of a periodic check thread and a loop that tunes the face-check
 * frame rate. The public entry points asyncCheckTask and AsyRunning start each stage at most once,
 * guarded by a bool flag. On an exception, each entry point logs it, clears its flag and retries
 * once; a second failure propagates to the caller. RunningCheckOSTask shares state with the face
 * check only through the static RealTimeCheckFace.runningCheck and frameRate fields.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using JaltaVio.OTSClient.AppData;
using JaltaVio.OTSClient.Business.RunTime;
using JaltaVio.OTSClient.Utils;

namespace JaltaVio.OTSClient.CheckTask
{
    public class OTSClientTask
    {
        #region 全局项

        // 检测服务是否在执行
        private bool IsRunCheck;
        // 防作弊服务是否在执行
        private bool IsRunAntiCheat;
        /// <summary>
        /// Shared factory that runs the face check and the frame-rate loop, both of which never
        /// return on their own.
        /// </summary>
        private readonly TaskFactory taskFactory = new TaskFactory();

        /// <summary>
        /// Checkers polled by RunningRealTimeCheckAll (rtc by the face-check task); rts and rtvc
        /// are public, the rest are reachable only here.
        /// </summary>
        private readonly RunTimeCheck rtc = new RunTimeCheck();
        private readonly RunTimeNetWork rtnw = new RunTimeNetWork();
        private readonly RunTimeOS rtos = new RunTimeOS();
        private readonly RunTimeRemoteDesktop rttd = new RunTimeRemoteDesktop();
        public RunTimeScreen rts = new RunTimeScreen();
        public RunTimeVirtualCamera rtvc = new RunTimeVirtualCamera();
        private readonly RunTimeProcess rtp = new RunTimeProcess();
        private readonly RunTimeClipboard rtClipboard = new RunTimeClipboard();

        /// <summary>
        /// Thread hosting RunningRealTimeCheckAll; it is replaced on each restart rather than
        /// reused.
        /// </summary>
        private Thread importThread;
        /// <summary>
        /// Processor clock speed captured on each RunningCheckTask call and compared with the
        /// configured CPU frequency bands.
        /// </summary>
        private int clockSpeed;

        #endregion

        #region 面部检测

        /// <summary>
        ///     异步方式调用验证任务（无线程处理）
        /// </summary>
        public void asyncCheckTask()
        {
            try
            {
                asyncCheckTaskFun();
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrorLog("asyncCheckTask()", 5, ex);
                // Clearing the flag lets the retry start a new task instead of returning
                // immediately.
                IsRunCheck = false;
                asyncCheckTaskFun();
            }
        }

        private void asyncCheckTaskFun()
        {
            // The flag is never cleared after a successful start, so later calls do nothing.
            if (!IsRunCheck)
            {
                IsRunCheck = true;
                taskFactory.StartNew(rtc.RuningCheck);
            }
        }

        #endregion

        #region 防作弊检测

        public void AsyRunning()
        {
            try
            {
                RunningCheckTask();
            }
            catch (Exception ex)
            {
                IsRunAntiCheat = false;
                LogHelper.WriteErrorLog("AsyRunning()", 5, ex);
                RunningCheckTask();
            }
        }

        /// <summary>
        ///     执行防作弊
        /// </summary>
        public void RunningCheckTask()
        {
            // Refreshed on every call, even when the loops are already running.
            clockSpeed = SystemHelper.ClockSpeed;

            if (!IsRunAntiCheat)
            {
                if (importThread == null)
                {
                    importThread = new Thread(RunningRealTimeCheckAll);
                }
                else
                {
                    // Any exception from Abort is swallowed so a replacement thread is still
                    // created.
                    try
                    {
                        importThread.Abort();
                    }
                    catch
                    {
                    }
                    importThread = new Thread(RunningRealTimeCheckAll);
                }
                // The apartment state must be set before Start; it cannot be changed on a running
                // thread.
                importThread.SetApartmentState(ApartmentState.STA);
                importThread.Start();

                taskFactory.StartNew(RunningCheckOSTask);

                // Set only after both the check thread and the frame-rate task have been started.
                IsRunAntiCheat = true;
            }
        }

        /// <summary>
        ///     判断系统是否符合面部检测配置
        /// </summary>
        public void RunningCheckOSTask()
        {
            while (true)
            {
                // Until the face check has run once, nothing is adjusted, but the loop keeps
                // polling every 500 ms.
                if (RealTimeCheckFace.firstCheck)
                {
                    var isMemorySize = SystemHelper.GetMemoryAvailable() >=
                                       CheckList.computerConfig.availableMemory;
                    // Free CPU percentage, not usage: 30% usage gives 70.
                    var cpuUtilization = 100 - SystemHelper.GetCpuUsage();

                    if (isMemorySize)
                    {
                        RealTimeCheckFace.runningCheck = true;
                        // The frame rate is chosen by clock-speed band, then by free CPU;
                        // insufficient memory or a 32-bit OS always yields maxFrameRate.
                        if (clockSpeed >= CheckList.computerConfig.cpuMaxFrequency)
                        {
                            //当CPU使用率小于最小CPU使用率执行最大帧数/5秒
                            if (cpuUtilization < CheckList.computerConfig.cpuMinUtilization)
                                RealTimeCheckFace.frameRate = CheckList.computerConfig.maxFrameRate;
                            else
                                RealTimeCheckFace.frameRate = CheckList.computerConfig.minFrameRate;
                        }
                        else if (clockSpeed < CheckList.computerConfig.cpuMaxFrequency &&
                                 clockSpeed >= CheckList.computerConfig.cpuMinFrequency)
                        {
                            if (cpuUtilization < CheckList.computerConfig.cpuMaxUtilization &&
                                cpuUtilization >= CheckList.computerConfig.cpuMinUtilization)
                            {
                                // Scales minFrameRate by how far free CPU is below the maximum:
                                // cpuMaxUtilization 80, free 40, minFrameRate 5 gives x = 2 and a
                                // rate of 10; Convert.ToInt16 throws if the product exceeds Int16
                                // range.
                                var x = CheckList.computerConfig.cpuMaxUtilization / cpuUtilization;
                                RealTimeCheckFace.frameRate =
                                    (int) Convert.ToInt16(CheckList.computerConfig.minFrameRate * x);
                            }
                            else if (cpuUtilization < CheckList.computerConfig.cpuMinUtilization)
                            {
                                RealTimeCheckFace.frameRate = CheckList.computerConfig.maxFrameRate;
                            }
                            else
                            {
                                RealTimeCheckFace.frameRate = CheckList.computerConfig.minFrameRate;
                            }
                        }
                        else
                        {
                            // Clock speed below cpuMinFrequency.
                            RealTimeCheckFace.frameRate = CheckList.computerConfig.maxFrameRate;
                        }
                    }
                    else
                    {
                        // runningCheck is left unchanged here, so a value set on an earlier pass
                        // stays in effect.
                        RealTimeCheckFace.frameRate = CheckList.computerConfig.maxFrameRate;
                    }

                    if (!Environment.Is64BitOperatingSystem)
                    {
                        RealTimeCheckFace.frameRate = CheckList.computerConfig.maxFrameRate;
                    }
                }

                Thread.Sleep(500);
            }
        }

        public void RunningRealTimeCheckAll()
        {
            while (true)
            {
                rtnw.RuningNetWorkIsConnecting();
                rtvc.RunningIsExitVirtualCamera();
                rtClipboard.Do();
                rttd.IsExistRemoteDesktop();
                rts.Check();
                rtp.FindProcessNameAndEndProcess(false);
                // Each 5-second pass runs the network, virtual camera, clipboard, remote desktop,
                // screen and process checks in order; an exception ends the thread.
                Thread.Sleep(5000);
            }
        }

        #endregion
    }
}
