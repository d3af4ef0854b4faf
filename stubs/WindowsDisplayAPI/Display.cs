// 替身：WindowsDisplayAPI.Display（真实的经 Windows 显示设备 API 枚举显示器）
// 每个 System.Windows.Forms.Screen 是一台显示器；它的 PnP 注册表键里有 "Device Parameters" 却没有 EDID，如同读不出 EDID 的显示器
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;

namespace WindowsDisplayAPI
{
    public class Display
    {
        private readonly int index;

        private Display(Screen screen, int index)
        {
            this.index = index;
            DisplayName = screen.DeviceName;
            DevicePath = @"\\?\DISPLAY#STANDIN#" + index;
            IsGDIPrimary = screen.Primary;
        }

        public string DisplayName { get; private set; }
        public string DevicePath { get; private set; }
        public bool IsGDIPrimary { get; private set; }

        public static IEnumerable<Display> GetDisplays()
        {
            return Screen.AllScreens.Select((s, i) => new Display(s, i)).ToList();
        }

        /// <summary>
        /// 打开显示器的 PnP 注册表键（Mono 的注册表里当前用户下）
        /// </summary>
        public RegistryKey OpenDevicePnPKey()
        {
            var key = Registry.CurrentUser.CreateSubKey(@"SYSTEM\CurrentControlSet\Enum\DISPLAY\STANDIN\" + index);
            key.CreateSubKey("Device Parameters").Dispose();
            return key;
        }
    }
}
