/*
 * Reads primary-screen metrics through GDI device capabilities of the screen DC, plus monitor DPI
 * via WMI. Each GDI method takes the screen DC with GetDC(IntPtr.Zero), reads the values it needs
 * and releases it. ScaleX and ScaleY divide the physical desktop size by the size the process
 * sees. Set calls SetProcessDPIAware, after which both sizes match.
 */
using System;
using System.Drawing;
using System.Management;
using System.Runtime.InteropServices;

namespace JaltaVio.OTSClient.OTSControls.CameraPlayerCode
{
    public class PrimaryScreen
    {
        // http://msdn.microsoft.com/en-gb/library/ms533303(VS.85).aspx
        private const int HORZRES = 8;
        private const int VERTRES = 10;
        private const int LOGPIXELSX = 88;
        private const int LOGPIXELSY = 90;

        /// <summary>
        /// These report physical pixels, while HORZRES and VERTRES report the possibly
        /// DPI-virtualized size seen by this process.
        /// </summary>
        private const int DESKTOPVERTRES = 117;
        private const int DESKTOPHORZRES = 118;

        [DllImport("user32.dll")]
        private static extern IntPtr GetDC(
            IntPtr ptr);

        [DllImport("gdi32.dll")]
        private static extern int GetDeviceCaps(
            IntPtr hdc, // handle to DC
            int nIndex // index of capability
            );

        [DllImport("user32.dll")]
        private static extern IntPtr ReleaseDC(
            IntPtr hwnd,
            IntPtr dc);
        [DllImport("user32")]
        internal static extern bool SetProcessDPIAware();

        public static void Set()
        {
            SetProcessDPIAware();
        }

        /// <summary>
        /// Returns the full screen size, taskbar included, in the pixels this process sees.
        /// </summary>
        public static Size WorkingArea()
        {
            var hdc = GetDC(IntPtr.Zero);

            var w = GetDeviceCaps(hdc, HORZRES);
            var h = GetDeviceCaps(hdc, VERTRES);

            var x = ReleaseDC(IntPtr.Zero, hdc);

            return new Size {Width = w, Height = h};
        }

        public static int DpiX()
        {
            var hdc = GetDC(IntPtr.Zero);

            var sx = GetDeviceCaps(hdc, LOGPIXELSX);
            var x = ReleaseDC(IntPtr.Zero, hdc);

            return sx;
        }

        public static int DpiY()
        {
            var hdc = GetDC(IntPtr.Zero);

            var sx = GetDeviceCaps(hdc, LOGPIXELSY);
            var x = ReleaseDC(IntPtr.Zero, hdc);

            return sx;
        }

        /// <summary>
        /// For example, 1920 physical over 1536 seen at 125% scaling gives 1.25. Once the process
        /// is DPI-aware the result is 1.0.
        /// </summary>
        public static float ScaleX()
        {
            var hdc = GetDC(IntPtr.Zero);
            var desktopWidth = GetDeviceCaps(hdc, DESKTOPHORZRES);
            var desktopHeight = GetDeviceCaps(hdc, HORZRES);

            var sx = (float) GetDeviceCaps(hdc, DESKTOPHORZRES) /
                     (float) GetDeviceCaps(hdc, HORZRES);
            var x = ReleaseDC(IntPtr.Zero, hdc);

            return sx;
        }

        /// <summary>
        /// Same ratio as ScaleX for height, e.g. 1080 / 864 = 1.25.
        /// </summary>
        public static float ScaleY()
        {
            var hdc = GetDC(IntPtr.Zero);

            var sy = (float) GetDeviceCaps(hdc, DESKTOPVERTRES) /
                     (float) GetDeviceCaps(hdc, VERTRES);
            var x = ReleaseDC(IntPtr.Zero, hdc);

            return sy;
        }

        /// <summary>
        /// Loops over every Win32_DesktopMonitor instance and keeps the last one's values. With no
        /// instances it returns 0 for both axes.
        /// </summary>
        public static DPI GetDpi()
        {
            using (var mc = new ManagementClass("Win32_DesktopMonitor"))
            {
                using (var moc = mc.GetInstances())
                {
                    var PixelsPerXLogicalInch = 0;
                    var PixelsPerYLogicalInch = 0;
                    foreach (ManagementObject mo in moc)
                    {
                        PixelsPerXLogicalInch = int.Parse(mo.Properties["PixelsPerXLogicalInch"].Value.ToString());
                        PixelsPerYLogicalInch = int.Parse(mo.Properties["PixelsPerYLogicalInch"].Value.ToString());
                    }

                    return new DPI
                    {
                        PixelsPerXLogicalInch = PixelsPerXLogicalInch,
                        PixelsPerYLogicalInch = PixelsPerYLogicalInch
                    };
                }
            }
        }
    }

    public class DPI
    {
        public int PixelsPerXLogicalInch { get; set; }

        public int PixelsPerYLogicalInch { get; set; }
    }
}
