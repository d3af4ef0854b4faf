using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace JaltaVio.OTSClient.Utils.Cmd
{
    /// <summary>
    /// 计算机上已登录（活动）的会话，SessionType 为会话的窗口站名：Console、RDP-Tcp#0 ...
    /// </summary>
    public class ComputerLoginUserInfo
    {
        [DllImport("wtsapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool WTSEnumerateSessions(IntPtr hServer, int Reserved, int Version, out IntPtr ppSessionInfo, out int pCount);

        [DllImport("wtsapi32.dll")]
        private static extern void WTSFreeMemory(IntPtr pMemory);

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct WTS_SESSION_INFO
        {
            public int SessionId;
            public string pWinStationName;
            public int State;
        }

        private const int WTSActive = 0;

        public List<ComputerLoginUserInfoModel> ComputerLoginUserInfoList { get; } = new List<ComputerLoginUserInfoModel>();

        public ComputerLoginUserInfo()
        {
            if (!WTSEnumerateSessions(IntPtr.Zero, 0, 1, out IntPtr info, out int count))
                throw new System.ComponentModel.Win32Exception();
            try
            {
                int size = Marshal.SizeOf(typeof(WTS_SESSION_INFO));
                for (int i = 0; i < count; i++)
                {
                    var si = (WTS_SESSION_INFO)Marshal.PtrToStructure(info + i * size, typeof(WTS_SESSION_INFO));
                    if (si.State == WTSActive)
                        ComputerLoginUserInfoList.Add(new ComputerLoginUserInfoModel { SessionType = si.pWinStationName });
                }
            }
            finally
            {
                WTSFreeMemory(info);
            }
        }
    }

    public class ComputerLoginUserInfoModel
    {
        public string SessionType { get; set; }
    }
}
