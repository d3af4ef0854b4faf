// 替身：DirectShowLib 的 DsDevice（真实的是 DirectShow 设备枚举）；设备只有 StandInVideoDevice 这一台
namespace DirectShowLib
{
    /// <summary>
    /// 真实库里是 COM 的 IMoniker；替身只需要认出是哪台设备
    /// </summary>
    public interface IMoniker
    {
        string DisplayName { get; }
    }

    public class DsDevice
    {
        private class Moniker : IMoniker
        {
            public string DisplayName { get; set; }
        }

        internal DsDevice(string name, string devicePath)
        {
            Name = name;
            DevicePath = devicePath;
            Mon = new Moniker { DisplayName = devicePath };
        }

        public string Name { get; private set; }
        public string DevicePath { get; private set; }
        public IMoniker Mon { get; private set; }
    }
}
