// 替身：Camera_NET 的 CameraChoice、Camera、Resolution（真实的经 DirectShow 枚举摄像头和分辨率）
using System.Collections.Generic;
using DirectShowLib;

namespace Camera_NET
{
    public class CameraChoice
    {
        public List<DsDevice> Devices { get; } = new List<DsDevice>();

        public void UpdateDeviceList()
        {
            Devices.Clear();
            Devices.Add(new DsDevice(StandInVideoDevice.Name, StandInVideoDevice.DevicePath));
        }
    }

    public class Camera
    {
        /// <summary>
        /// 设备支持的分辨率：替身设备只有画面本身的大小
        /// </summary>
        public static ResolutionList GetResolutionList(IMoniker moniker)
        {
            var list = new ResolutionList();
            if (moniker != null && moniker.DisplayName == StandInVideoDevice.DevicePath)
            {
                var size = StandInVideoDevice.FrameSize;
                list.Add(new Resolution(size.Width, size.Height));
            }
            return list;
        }
    }

    public class Resolution
    {
        public Resolution(int width, int height)
        {
            Width = width;
            Height = height;
        }
        public int Width { get; set; }
        public int Height { get; set; }
    }

    public class ResolutionList : List<Resolution> { }

    public enum CameraPlayState
    {
        Stopped,
        Running,
        Error
    }
}
