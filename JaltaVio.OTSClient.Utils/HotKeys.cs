using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace JaltaVio.OTSClient.Utils
{
    public delegate void HotKeyCallBackHanlder();

    /// <summary>
    /// 系统热键注册（user32 RegisterHotKey）
    /// </summary>
    public class HotKeys
    {
        [DllImport("user32.dll")]
        private static extern bool RegisterHotKey(IntPtr hWnd, int id, int modifiers, Keys vk);

        [DllImport("user32.dll")]
        private static extern bool UnregisterHotKey(IntPtr hWnd, int id);

        private const int WM_HOTKEY = 0x312;
        private int keyid = 10;
        private readonly Dictionary<int, HotKeyCallBackHanlder> keymap = new Dictionary<int, HotKeyCallBackHanlder>();

        public void Regist(IntPtr hWnd, int modifiers, Keys vk, HotKeyCallBackHanlder callBack)
        {
            int id = keyid++;
            if (!RegisterHotKey(hWnd, id, modifiers, vk))
                throw new Exception("注册热键失败");
            keymap[id] = callBack;
        }

        public void UnRegist(IntPtr hWnd, HotKeyCallBackHanlder callBack)
        {
            foreach (var item in new Dictionary<int, HotKeyCallBackHanlder>(keymap))
            {
                if (item.Value == callBack)
                {
                    UnregisterHotKey(hWnd, item.Key);
                    keymap.Remove(item.Key);
                }
            }
        }

        public void ProcessHotKey(Message m)
        {
            if (m.Msg == WM_HOTKEY && keymap.TryGetValue(m.WParam.ToInt32(), out var callback))
                callback();
        }
    }
}
