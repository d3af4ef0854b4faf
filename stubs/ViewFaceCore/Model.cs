// 替身：ViewFaceCore 的数据类型（FaceImage、FaceInfo、FaceMarkPoint、QualityResult 等）与 Bitmap.ToFaceImage()
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using ViewFaceCore.Model;

namespace ViewFaceCore
{
    public static class SystemDrawingExtension
    {
        /// <summary>
        /// 把图片转成 BGR 三通道的 FaceImage
        /// </summary>
        public static FaceImage ToFaceImage(this Bitmap image)
        {
            int w = image.Width, h = image.Height;
            using (var bmp = new Bitmap(w, h, PixelFormat.Format24bppRgb))
            {
                using (var g = Graphics.FromImage(bmp))
                {
                    g.DrawImage(image, 0, 0, w, h);
                }
                var data = bmp.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
                var buffer = new byte[w * h * 3];
                for (int y = 0; y < h; y++)
                {
                    Marshal.Copy(data.Scan0 + y * data.Stride, buffer, y * w * 3, w * 3);
                }
                bmp.UnlockBits(data);
                return new FaceImage(w, h, 3, buffer);
            }
        }
    }
}

namespace ViewFaceCore.Model
{
    public struct FaceImage : IDisposable
    {
        public FaceImage(int width, int height, int channels, byte[] buffer)
        {
            Width = width;
            Height = height;
            Channels = channels;
            Buffer = buffer;
        }
        public int Width { get; }
        public int Height { get; }
        public int Channels { get; }
        public byte[] Buffer { get; }

        public void Dispose() { }
    }

    public struct FaceRect
    {
        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
    }

    public struct FaceInfo
    {
        public FaceRect Location { get; set; }
        public float Score { get; set; }
    }

    public struct FaceMarkPoint
    {
        public double X { get; set; }
        public double Y { get; set; }
    }

    public enum QualityLevel
    {
        Low = 0,
        Medium = 1,
        High = 2
    }

    public enum QualityType
    {
        Brightness,
        Integrity,
        PoseEx
    }

    public class QualityResult
    {
        public QualityLevel Level { get; set; }
        public float Score { get; set; }
    }
}

namespace ViewFaceCore.Configs
{
    public enum MarkType
    {
        Normal = 0,
        Light = 1
    }

    public class FaceLandmarkConfig
    {
        public MarkType MarkType { get; set; } = MarkType.Normal;
    }
}
