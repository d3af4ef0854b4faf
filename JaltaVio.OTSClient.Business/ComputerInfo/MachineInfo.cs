using System;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;

namespace JaltaVio.OTSClient.Business.ComputerInfo
{
    /// <summary>
    /// 计算机信息（硬件信息由 WMI 读取，读不到时为 "unknow"）
    /// </summary>
    public static class MachineInfo
    {
        /// <summary>
        /// WMI 查询一个类的属性，多条结果以逗号连接
        /// </summary>
        private static string GetWmiValue(string className, string propertyName, string where = "")
        {
            try
            {
                using (var searcher = new ManagementObjectSearcher($"SELECT {propertyName} FROM {className} {where}"))
                {
                    return string.Join(",", searcher.Get().Cast<ManagementObject>().Select(mo => mo[propertyName]).Where(v => v != null).Select(v => v.ToString().Trim()));
                }
            }
            catch
            {
                return "unknow";
            }
        }

        public static string GetUserName() => Environment.UserName;

        public static int GetMyProcessId() => Process.GetCurrentProcess().Id;

        /// <summary>
        /// 操作系统
        /// </summary>
        public static enumSystemName GetMonitorSystem()
        {
            Version v = Environment.OSVersion.Version;
            if (Environment.OSVersion.Platform != PlatformID.Win32NT) return enumSystemName.unknown;
            if (v.Major == 5) return v.Minor == 0 ? enumSystemName.Windows2000 : v.Minor == 1 ? enumSystemName.WindowsXP : enumSystemName.Windows2003;
            if (v.Major == 6 && v.Minor == 0) return enumSystemName.WindowsVista;
            if (v.Major == 6 && v.Minor == 1) return enumSystemName.Windows7;
            return v.Major >= 10 ? enumSystemName.Windows10 : enumSystemName.unknown;
        }

        public static string GetSystemType() => GetWmiValue("Win32_ComputerSystem", "SystemType");

        public static string GetBIOSSerialNumber() => GetWmiValue("Win32_BIOS", "SerialNumber");

        public static string GetNetCardMACAddress() => GetWmiValue("Win32_NetworkAdapter", "MACAddress", "WHERE PNPDeviceID LIKE 'PCI%'");

        public static string GetCPUID() => GetWmiValue("Win32_Processor", "ProcessorId");

        public static string GetHardDiskSerialNumber() => GetWmiValue("Win32_PhysicalMedia", "SerialNumber");

        public static string GetDiskInfo() => GetWmiValue("Win32_DiskDrive", "Model") + " " + GetWmiValue("Win32_DiskDrive", "Size");

        public static string GetMacAddress() => string.Join(",", NetworkInterface.GetAllNetworkInterfaces()
            .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback).Select(n => n.GetPhysicalAddress().ToString()));

        public static string GetComputerName() => Environment.MachineName;

        public static string GetNetFramewrokVer() => Environment.Version.ToString();

        public static string GetPhysicalMemory() => GetWmiValue("Win32_ComputerSystem", "TotalPhysicalMemory");

        public static string GetVideoPNPID() => GetWmiValue("Win32_VideoController", "PNPDeviceID");

        public static string GetCPUName() => GetWmiValue("Win32_Processor", "Name");

        public static string GetBoardManufacturer() => GetWmiValue("Win32_BaseBoard", "Manufacturer");

        public static string GetBoardID() => GetWmiValue("Win32_BaseBoard", "SerialNumber");

        public static string GetBoardType() => GetWmiValue("Win32_BaseBoard", "Product");
    }
}
