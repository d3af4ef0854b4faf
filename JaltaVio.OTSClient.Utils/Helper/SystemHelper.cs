using Microsoft.Win32;
using System;
using System.Diagnostics;

namespace JaltaVio.OTSClient.Utils
{
    public static class SystemHelper
    {
        /// <summary>
        /// CPU 主频（MHz）
        /// </summary>
        public static int ClockSpeed
        {
            get
            {
                using (var key = Registry.LocalMachine.OpenSubKey(@"HARDWARE\DESCRIPTION\System\CentralProcessor\0"))
                    return Convert.ToInt32(key?.GetValue("~MHz") ?? 0);
            }
        }

        /// <summary>
        /// 可用内存（MB）
        /// </summary>
        public static int GetMemoryAvailable()
        {
            return (int)(new Microsoft.VisualBasic.Devices.ComputerInfo().AvailablePhysicalMemory / 1024 / 1024);
        }

        /// <summary>
        /// 物理内存（MB）
        /// </summary>
        public static int GetPhysicalMemory()
        {
            return (int)(new Microsoft.VisualBasic.Devices.ComputerInfo().TotalPhysicalMemory / 1024 / 1024);
        }

        private static PerformanceCounter cpuCounter;

        /// <summary>
        /// CPU 使用率（%）
        /// </summary>
        public static int GetCpuUsage()
        {
            if (cpuCounter == null)
            {
                cpuCounter = new PerformanceCounter("Processor", "% Processor Time", "_Total");
                cpuCounter.NextValue();
                System.Threading.Thread.Sleep(500);
            }
            return (int)cpuCounter.NextValue();
        }
    }
}
