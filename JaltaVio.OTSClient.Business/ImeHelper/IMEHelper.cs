using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace JaltaVio.OTSClient.Business
{
    /// <summary>
    /// 输入法：列表、切换、中英文切换
    /// </summary>
    public static class IMEHelper
    {
        [DllImport("user32.dll")]
        private static extern IntPtr GetForegroundWindow();

        [DllImport("imm32.dll")]
        private static extern IntPtr ImmGetContext(IntPtr hWnd);

        [DllImport("imm32.dll")]
        private static extern bool ImmGetOpenStatus(IntPtr hIMC);

        [DllImport("imm32.dll")]
        private static extern bool ImmSetOpenStatus(IntPtr hIMC, bool fOpen);

        [DllImport("imm32.dll")]
        private static extern bool ImmReleaseContext(IntPtr hWnd, IntPtr hIMC);

        /// <summary>
        /// 已安装的输入法
        /// </summary>
        public static List<string> GetIMEList()
        {
            return InputLanguage.InstalledInputLanguages.Cast<InputLanguage>().Select(p => p.LayoutName).ToList();
        }

        /// <summary>
        /// 当前输入法
        /// </summary>
        public static string GetIMEName => InputLanguage.CurrentInputLanguage.LayoutName;

        /// <summary>
        /// 切换到指定输入法
        /// </summary>
        public static void SetIme(string imeName)
        {
            var ime = InputLanguage.InstalledInputLanguages.Cast<InputLanguage>().FirstOrDefault(p => p.LayoutName == imeName);
            if (ime != null)
                InputLanguage.CurrentInputLanguage = ime;
        }

        /// <summary>
        /// 一键切换当前输入法的中英文状态
        /// </summary>
        public static void OneKeySetENCN()
        {
            IntPtr hWnd = GetForegroundWindow();
            IntPtr hIMC = ImmGetContext(hWnd);
            ImmSetOpenStatus(hIMC, !ImmGetOpenStatus(hIMC));
            ImmReleaseContext(hWnd, hIMC);
        }
    }
}
