/*
 * Keeps the exam window on whichever Windows virtual desktop is current. StartCheckVirtualDesktop
 * runs only when WMI reports an OS version of 10.0 or later. It stores the window handle and a
 * VirtualDesktopManager in static fields and starts a one-second timer. On each tick the timer
 * handler checks whether the window is on the current desktop and, if it is not, moves it there.
 */
using JaltaVio.OTSClient.Business.VirtualDesktop;
using JaltaVio.OTSClient.Utils;
using System;
using System.Management;
using System.Runtime.InteropServices;
using System.Timers;
using System.Windows.Forms;

namespace JaltaVio.OTSClient.Business.RunTime
{
    /// <summary>
    /// 虚拟桌面
    /// </summary>
    public static class RunTimeVirtualDesktop
    {
        [DllImport("user32.dll", SetLastError = true)]
        public static extern IntPtr GetForegroundWindow();

        private static IntPtr thish;                    //考试窗体自己的句柄
        public static System.Timers.Timer timer_TopVirtualDesktop;      //保证窗体跟随虚拟桌面切换
        private static VirtualDesktopManager vdm;

        /// <summary>
        /// 判断是否win10
        /// </summary>
        public static bool IsWin10up()
        {
            bool flag = false;
            try
            {
                string text = "10.0.0";
                // Any OS entry whose Version parses to at least 10.0.0 sets the flag. A query or
                // parse failure is logged and leaves the flag false, so older or unreadable
                // systems skip desktop tracking.
                ManagementObjectSearcher managementObjectSearcher = new ManagementObjectSearcher("SELECT * FROM Win32_OperatingSystem");
                foreach (ManagementObject managementObject in managementObjectSearcher.Get())
                {
                    string text2 = managementObject.GetPropertyValue("Version")?.ToString();
                    Version value;
                    if (text2 != null && Version.TryParse(text2, out value) && value >= Version.Parse(text))
                    {
                        managementObject.GetPropertyValue("Caption");
                        flag = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrorLog("IsWin10up", 7, ex);
            }

            return flag;
        }

        public static void StartCheckVirtualDesktop(IntPtr MainHandle)
        {
            if (IsWin10up())
            {
                try
                {
                    // The timer handler reads the timer, the manager and the handle from shared
                    // static fields, so all three must be assigned before Start is called.
                    timer_TopVirtualDesktop = new System.Timers.Timer();
                    timer_TopVirtualDesktop.Interval = 1000.0; //每1秒检查一次
                    timer_TopVirtualDesktop.Elapsed += Timer_TopVirtualDesktop_Elapsed;

                    vdm = new VirtualDesktop.VirtualDesktopManager();

                    thish = MainHandle;
                    //默认是考试窗体Load的时候，这个时候考试窗体在屏幕的guid
                    mainGuid = vdm.GetWindowDesktopId(thish);
                    //启动虚拟桌面定时
                    timer_TopVirtualDesktop.Start();
                }
                catch (Exception ex)
                {
                    LogHelper.WriteErrorLog("StartCheckVirtualDesktop", 7, ex);
                }
            }
        }

        private static Guid mainGuid = Guid.Empty;      //启动考试窗体的guid
        private static void Timer_TopVirtualDesktop_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Errors on a tick are ignored so the timer keeps checking every second.
            try
            {
                if (!vdm.IsWindowOnCurrentVirtualDesktop(thish))
                {
                    // A newly shown window opens on the current virtual desktop, so the desktop id
                    // of a 1x1 borderless form gives the desktop the user is on; the exam window
                    // is moved there and the helper form is closed.
                    using (Form _frm = new Form())
                    {
                        _frm.Width = 1;
                        _frm.Height = 1;
                        _frm.FormBorderStyle = FormBorderStyle.None;
                        _frm.Show();
                        vdm.MoveWindowToDesktop(thish, vdm.GetWindowDesktopId(_frm.Handle));
                        _frm.Close();
                    }
                }
            }
            catch (Exception)
            { }
        }
    }
}
