// 替身：DirectShow 下的视频输入设备（真实的是 Windows 的摄像头驱动）；Camera_NET 与 AForge 两个替身共用这一台设备
// 只有一台设备 "stand-in camera"（环境变量 OTS_STANDIN_CAMERA_DEVICE 写成 "名称|设备路径" 时换成那台，如一台软件虚拟摄像头）。画面取自环境变量 OTS_STANDIN_CAMERA_IMAGE 指向的图片；没有该图片时在代码里画：
// 背景上一张标记色（MarkerColor，ViewFaceCore 替身按此色找人脸）的椭圆脸，带眼睛和嘴，并写上这一帧的时间
using System;
using System.Drawing;
using System.Threading;

namespace DirectShowLib
{
    internal static class StandInVideoDevice
    {
        public const string DeviceVariable = "OTS_STANDIN_CAMERA_DEVICE";
        public static string Name => Device()[0];
        public static string DevicePath => Device()[1];
        private static string[] Device() => (Environment.GetEnvironmentVariable(DeviceVariable)
            ?? @"stand-in camera|@device:pnp:\\?\usb#vid_0000&pid_0000&mi_00#standin#{65e8773d-8f56-11d0-a3b9-00a0c9223196}\global").Split('|');
        public const string ImageVariable = "OTS_STANDIN_CAMERA_IMAGE";
        public static readonly Color MarkerColor = Color.FromArgb(230, 180, 140);

        private static readonly object lockObj = new object();
        private static string picturePath;
        private static Bitmap picture;

        /// <summary>
        /// 环境变量指向的图片（路径变了就重新读取），没有时为 null
        /// </summary>
        private static Bitmap Picture()
        {
            var path = Environment.GetEnvironmentVariable(ImageVariable);
            if (path != picturePath)
            {
                picture?.Dispose();
                picture = null;
                picturePath = path;
                if (!string.IsNullOrEmpty(path) && System.IO.File.Exists(path))
                {
                    using (var img = Image.FromFile(path))
                    {
                        picture = new Bitmap(img);
                    }
                }
            }
            return picture;
        }

        public static Size FrameSize
        {
            get
            {
                lock (lockObj)
                {
                    var p = Picture();
                    return p == null ? new Size(640, 480) : p.Size;
                }
            }
        }

        /// <summary>
        /// 取一帧新画面
        /// </summary>
        public static Bitmap NewFrame()
        {
            lock (lockObj)
            {
                var p = Picture();
                if (p != null)
                {
                    return new Bitmap(p);
                }
            }
            int w = 640, h = 480;
            var bmp = new Bitmap(w, h);
            using (var g = Graphics.FromImage(bmp))
            using (var face = new SolidBrush(MarkerColor))
            using (var dark = new SolidBrush(Color.FromArgb(40, 30, 30)))
            using (var font = new Font(FontFamily.GenericSansSerif, 14f))
            {
                g.Clear(Color.FromArgb(40, 60, 90));
                g.FillEllipse(face, w / 2 - 90, h / 2 - 120, 180, 240);
                g.FillEllipse(dark, w / 2 - 50, h / 2 - 45, 24, 16);
                g.FillEllipse(dark, w / 2 + 26, h / 2 - 45, 24, 16);
                g.FillRectangle(dark, w / 2 - 35, h / 2 + 55, 70, 10);
                g.DrawString(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), font, Brushes.White, 10, h - 30);
            }
            return bmp;
        }

        /// <summary>
        /// 在自己的线程上约每秒 25 帧地交出新画面，直到 stop 被置位
        /// </summary>
        public static Thread Run(Action<Bitmap> onFrame, ManualResetEvent stop)
        {
            var t = new Thread(() =>
            {
                var clock = System.Diagnostics.Stopwatch.StartNew();
                for (long n = 1; !stop.WaitOne((int)Math.Max(0, n * 40 - clock.ElapsedMilliseconds)); n++)
                {
                    onFrame(NewFrame());
                }
            }) { IsBackground = true, Name = "StandInCamera" };
            t.Start();
            return t;
        }
    }
}
