// 替身：Camera_NET.CameraControl（真实的用 DirectShow 播放摄像头画面并叠加图层）
// 选定替身设备后在自己的线程上约每秒 25 帧取新画面，画到控件上；MixerEnabled 时把 OverlayBitmap 以 GDIColorKey 为透明色叠在上面
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using System.Windows.Forms;
using DirectShowLib;

namespace Camera_NET
{
    public class CameraControl : UserControl
    {
        private readonly object frameLock = new object();
        private Bitmap currentFrame;
        private Resolution resolution;
        private ManualResetEvent stop;
        private Thread thread;

        public CameraControl()
        {
            DoubleBuffered = true;
        }

        public bool CameraCreated { get; private set; }
        public CameraPlayState IsRuning { get; private set; } = CameraPlayState.Stopped;
        public Color GDIColorKey { get; } = Color.Violet;
        public Bitmap OverlayBitmap { get; set; }
        public bool MixerEnabled { get; set; }
        public string DirectShowLogFilepath { get; set; }

        public Size OutputVideoSize
        {
            get { return CameraCreated && resolution != null ? new Size(resolution.Width, resolution.Height) : Size.Empty; }
        }

        public void SetCamera(IMoniker moniker, Resolution resolution)
        {
            CloseCamera();
            if (moniker == null || moniker.DisplayName != StandInVideoDevice.DevicePath)
            {
                IsRuning = CameraPlayState.Error;
                return;
            }
            var size = StandInVideoDevice.FrameSize;
            this.resolution = resolution ?? new Resolution(size.Width, size.Height);
            stop = new ManualResetEvent(false);
            thread = StandInVideoDevice.Run(OnFrame, stop);
            CameraCreated = true;
            IsRuning = CameraPlayState.Running;
        }

        public void CloseCamera()
        {
            if (thread != null)
            {
                stop.Set();
                if (Thread.CurrentThread != thread)
                {
                    thread.Join();
                }
                thread = null;
            }
            CameraCreated = false;
            IsRuning = CameraPlayState.Stopped;
            lock (frameLock)
            {
                currentFrame?.Dispose();
                currentFrame = null;
            }
            Invalidate();
        }

        /// <summary>
        /// 当前画面的一份拷贝，由调用方释放；没有画面时为 null
        /// </summary>
        public Bitmap SnapshotSourceImage()
        {
            lock (frameLock)
            {
                return currentFrame == null ? null : new Bitmap(currentFrame);
            }
        }

        private void OnFrame(Bitmap frame)
        {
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
                if (currentFrame == null)
                {
                    return;
                }
                e.Graphics.DrawImage(currentFrame, ClientRectangle);
            }
            var overlay = OverlayBitmap;
            if (MixerEnabled && overlay != null)
            {
                using (var attr = new ImageAttributes())
                {
                    attr.SetColorKey(GDIColorKey, GDIColorKey);
                    e.Graphics.DrawImage(overlay, ClientRectangle, 0, 0, overlay.Width, overlay.Height, GraphicsUnit.Pixel, attr);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                CloseCamera();
            }
            base.Dispose(disposing);
        }
    }
}
