using JaltaVio.OTSClient.Business.ImeHelper;
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace JaltaVio.OTSClient.Business.RunTime
{
    /// <summary>
    /// 考试时的键盘钩子：屏蔽 Win 键、Alt+Tab、Alt+Esc、Alt+F4、Ctrl+Esc，锁定时屏蔽切换输入法的 Ctrl+空格、Ctrl+Shift
    /// </summary>
    public static class RunTimeHotKey
    {
        private delegate IntPtr LowLevelKeyboardProc(int nCode, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern IntPtr SetWindowsHookEx(int idHook, LowLevelKeyboardProc lpfn, IntPtr hMod, uint dwThreadId);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool UnhookWindowsHookEx(IntPtr hhk);

        [DllImport("user32.dll")]
        private static extern IntPtr CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam);

        private const int WH_KEYBOARD_LL = 13;
        private const int LLKHF_ALTDOWN = 0x20;

        private static readonly LowLevelKeyboardProc hookProc = HookCallback;
        private static IntPtr hookId = IntPtr.Zero;

        public static void HookStart()
        {
            if (hookId == IntPtr.Zero)
                hookId = SetWindowsHookEx(WH_KEYBOARD_LL, hookProc, Marshal.GetHINSTANCE(typeof(RunTimeHotKey).Module), 0);
        }

        public static void HookStop()
        {
            if (hookId != IntPtr.Zero)
            {
                UnhookWindowsHookEx(hookId);
                hookId = IntPtr.Zero;
            }
        }

        private static IntPtr HookCallback(int nCode, IntPtr wParam, IntPtr lParam)
        {
            if (nCode >= 0)
            {
                var key = (Keys)Marshal.ReadInt32(lParam);
                bool alt = (Marshal.ReadInt32(lParam, 8) & LLKHF_ALTDOWN) != 0;
                bool ctrl = (Control.ModifierKeys & Keys.Control) != 0;
                if (key == Keys.LWin || key == Keys.RWin
                    || (alt && (key == Keys.Tab || key == Keys.Escape || key == Keys.F4))
                    || (ctrl && key == Keys.Escape)
                    || (IMEStatic.isLockIMEHotKey && ctrl && (key == Keys.Space || key == Keys.LShiftKey || key == Keys.RShiftKey)))
                    return (IntPtr)1;
            }
            return CallNextHookEx(hookId, nCode, wParam, lParam);
        }
    }
}
