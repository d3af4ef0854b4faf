using System;
using System.Runtime.InteropServices;

namespace JaltaVio.OTSClient.Business.VirtualDesktop
{
    /// <summary>
    /// 系统虚拟桌面管理 COM 组件（CLSID_VirtualDesktopManager）
    /// </summary>
    [ComImport]
    [Guid("aa509086-5ca9-4c25-8f95-589d3c07b48a")]
    public class CVirtualDesktopManager
    {
    }

    /// <summary>
    /// IVirtualDesktopManager 的包装
    /// </summary>
    public class VirtualDesktopManager
    {
        private readonly IVirtualDesktopManager manager = (IVirtualDesktopManager)new CVirtualDesktopManager();

        public bool IsWindowOnCurrentVirtualDesktop(IntPtr TopLevelWindow)
        {
            Marshal.ThrowExceptionForHR(manager.IsWindowOnCurrentVirtualDesktop(TopLevelWindow, out int result));
            return result != 0;
        }

        public Guid GetWindowDesktopId(IntPtr TopLevelWindow)
        {
            Marshal.ThrowExceptionForHR(manager.GetWindowDesktopId(TopLevelWindow, out Guid result));
            return result;
        }

        public void MoveWindowToDesktop(IntPtr TopLevelWindow, Guid CurrentDesktop)
        {
            Marshal.ThrowExceptionForHR(manager.MoveWindowToDesktop(TopLevelWindow, CurrentDesktop));
        }
    }
}
