// 替身：AForge.Controls.VideoSourcePlayer（真实库的视频播放控件）：播放视频源的画面并保留当前帧
using System;
using System.Drawing;
using System.Windows.Forms;
using AForge.Video;

namespace AForge.Controls
{
    public class VideoSourcePlayer : Control
    {
        public delegate void NewFrameHandler(object sender, ref Bitmap image);

        private readonly object frameLock = new object();
        private IVideoSource videoSource;
        private Bitmap currentFrame;

        public VideoSourcePlayer()
        {
            DoubleBuffered = true;
        }

        public event NewFrameHandler NewFrame;

        public IVideoSource VideoSource
        {
            get { return videoSource; }
            set
            {
                if (videoSource != null)
                {
                    videoSource.NewFrame -= videoSource_NewFrame;
                }
                lock (frameLock)
                {
                    currentFrame?.Dispose();
                    currentFrame = null;
                }
                videoSource = value;
                if (videoSource != null)
                {
                    videoSource.NewFrame += videoSource_NewFrame;
                }
                Invalidate();
            }
        }

        public bool IsRunning
        {
            get { return videoSource != null && videoSource.IsRunning; }
        }

        public void Start()
        {
            videoSource?.Start();
        }

        public void Stop()
        {
            videoSource?.Stop();
            lock (frameLock)
            {
                currentFrame?.Dispose();
                currentFrame = null;
            }
            Invalidate();
        }

        public void SignalToStop()
        {
            videoSource?.SignalToStop();
        }

        public void WaitForStop()
        {
            videoSource?.WaitForStop();
        }

        /// <summary>
        /// 当前帧的一份拷贝，由调用方释放；没有画面时为 null
        /// </summary>
        public Bitmap GetCurrentVideoFrame()
        {
            lock (frameLock)
            {
                return currentFrame == null ? null : (Bitmap)currentFrame.Clone();
            }
        }

        private void videoSource_NewFrame(object sender, NewFrameEventArgs eventArgs)
        {
            var frame = (Bitmap)eventArgs.Frame.Clone();
            NewFrame?.Invoke(this, ref frame);
            lock (frameLock)
            {
                currentFrame?.Dispose();
                currentFrame = frame;
            }
            try
            {
                if (IsHandleCreated)
                {
                    BeginInvoke((Action)Invalidate);
                }
            }
            catch (InvalidOperationException) { }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            lock (frameLock)
            {
                if (currentFrame != null)
                {
                    e.Graphics.DrawImage(currentFrame, ClientRectangle);
                }
            }
        }
    }
}
