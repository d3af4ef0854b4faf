// 替身：AForge.Video.DirectShow 的设备枚举与 VideoCaptureDevice（真实的经 DirectShow 读摄像头）
// 设备只有替身设备 "stand-in camera"；启动后在自己的线程上约每秒 25 帧发出 NewFrame，每帧是一张新的 Bitmap
using System;
using System.Collections;
using System.Drawing;
using System.Threading;
using AForge.Video;
using DirectShowLib;

namespace AForge.Video.DirectShow
{
    public static class FilterCategory
    {
        public static readonly Guid VideoInputDevice = new Guid(0x860BB310, 0x5D01, 0x11D0, 0xBD, 0x3B, 0x00, 0xA0, 0xC9, 0x11, 0xCE, 0x86);
    }

    public class FilterInfo
    {
        internal FilterInfo(string name, string monikerString)
        {
            Name = name;
            MonikerString = monikerString;
        }
        public string Name { get; private set; }
        public string MonikerString { get; private set; }
    }

    public class FilterInfoCollection : CollectionBase
    {
        public FilterInfoCollection(Guid category)
        {
            if (category == FilterCategory.VideoInputDevice)
            {
                InnerList.Add(new FilterInfo(StandInVideoDevice.Name, StandInVideoDevice.DevicePath));
            }
        }

        public FilterInfo this[int index]
        {
            get { return (FilterInfo)InnerList[index]; }
        }
    }

    public class VideoCapabilities
    {
        internal VideoCapabilities(Size frameSize)
        {
            FrameSize = frameSize;
        }
        public Size FrameSize { get; private set; }
    }

    public class VideoCaptureDevice : IVideoSource
    {
        private readonly bool isStandIn;
        private ManualResetEvent stop;
        private Thread thread;

        public VideoCaptureDevice(string deviceMoniker)
        {
            isStandIn = deviceMoniker == StandInVideoDevice.DevicePath;
        }

        public event NewFrameEventHandler NewFrame;

        /// <summary>
        /// 分辨率取自画面大小
        /// </summary>
        public VideoCapabilities[] VideoCapabilities
        {
            get { return isStandIn ? new[] { new VideoCapabilities(StandInVideoDevice.FrameSize) } : new VideoCapabilities[0]; }
        }

        public VideoCapabilities VideoResolution { get; set; }

        public bool IsRunning
        {
            get { return thread != null && thread.IsAlive; }
        }

        public void Start()
        {
            if (!isStandIn || IsRunning)
            {
                return;
            }
            stop = new ManualResetEvent(false);
            thread = StandInVideoDevice.Run(frame =>
            {
                NewFrame?.Invoke(this, new NewFrameEventArgs(frame));
                frame.Dispose();
            }, stop);
        }

        public void SignalToStop()
        {
            stop?.Set();
        }

        public void WaitForStop()
        {
            var t = thread;
            if (t != null && t != Thread.CurrentThread)
            {
                t.Join();
            }
            thread = null;
        }

        public void Stop()
        {
            SignalToStop();
            WaitForStop();
        }
    }
}
