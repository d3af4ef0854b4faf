// 替身：AForge.Video 的视频源接口与新帧事件（真实库是 AForge.NET）
using System;
using System.Drawing;

namespace AForge.Video
{
    public delegate void NewFrameEventHandler(object sender, NewFrameEventArgs eventArgs);

    public class NewFrameEventArgs : EventArgs
    {
        public NewFrameEventArgs(Bitmap frame)
        {
            Frame = frame;
        }
        public Bitmap Frame { get; private set; }
    }

    public interface IVideoSource
    {
        event NewFrameEventHandler NewFrame;
        bool IsRunning { get; }
        void Start();
        void SignalToStop();
        void WaitForStop();
        void Stop();
    }
}
