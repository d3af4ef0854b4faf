// 替身：Emgu.CV 的 Image<TColor, TDepth>、Mat、CvInvoke.BitwiseAnd（真实库调用原生 OpenCV）
// 图像以 BGR 字节保存；BitwiseAnd 逐像素按位与
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Emgu.CV
{
    public interface IInputArray { }
    public interface IOutputArray { }

    /// <summary>
    /// 替身内部取放像素的方式
    /// </summary>
    internal interface IPixels
    {
        int Rows { get; }
        int Cols { get; }
        int NumberOfChannels { get; }
        byte[] Bytes { get; set; }
        void Resize(int rows, int cols, int channels);
    }

    public class Image<TColor, TDepth> : IInputArray, IOutputArray, IPixels, IDisposable where TColor : struct
    {
        private int rows, cols, channels;
        private byte[] bytes;

        /// <summary>
        /// 由图片建图像（BGR 三通道，每通道一字节）
        /// </summary>
        public Image(Bitmap bmp)
        {
            rows = bmp.Height;
            cols = bmp.Width;
            channels = 3;
            bytes = new byte[rows * cols * 3];
            using (var copy = new Bitmap(cols, rows, PixelFormat.Format24bppRgb))
            {
                using (var g = Graphics.FromImage(copy))
                {
                    g.DrawImage(bmp, 0, 0, cols, rows);
                }
                var data = copy.LockBits(new Rectangle(0, 0, cols, rows), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
                for (int y = 0; y < rows; y++)
                {
                    Marshal.Copy(data.Scan0 + y * data.Stride, bytes, y * cols * 3, cols * 3);
                }
                copy.UnlockBits(data);
            }
        }

        int IPixels.Rows => rows;
        int IPixels.Cols => cols;
        int IPixels.NumberOfChannels => channels;
        byte[] IPixels.Bytes { get => bytes; set => bytes = value; }

        void IPixels.Resize(int rows, int cols, int channels)
        {
            this.rows = rows;
            this.cols = cols;
            this.channels = channels;
        }

        public void Dispose()
        {
            bytes = null;
        }
    }

    public class Mat : IInputArray, IOutputArray, IPixels, IDisposable
    {
        private int rows, cols, channels;
        private byte[] bytes = new byte[0];

        int IPixels.Rows => rows;
        int IPixels.Cols => cols;
        int IPixels.NumberOfChannels => channels;
        byte[] IPixels.Bytes { get => bytes; set => bytes = value; }

        void IPixels.Resize(int rows, int cols, int channels)
        {
            this.rows = rows;
            this.cols = cols;
            this.channels = channels;
        }

        public void Dispose()
        {
            bytes = null;
        }
    }

    public static class CvInvoke
    {
        /// <summary>
        /// dst = src1 &amp; src2（mask 不为空时只算 mask 非零的像素，其余为 0）
        /// </summary>
        public static void BitwiseAnd(IInputArray src1, IInputArray src2, IOutputArray dst, IInputArray mask = null)
        {
            var a = (IPixels)src1;
            var b = (IPixels)src2;
            var m = (IPixels)mask;
            var d = (IPixels)dst;
            if (a.Rows != b.Rows || a.Cols != b.Cols || a.NumberOfChannels != b.NumberOfChannels)
            {
                throw new ArgumentException("src1 与 src2 大小或通道数不同");
            }
            int ch = a.NumberOfChannels;
            var res = new byte[a.Bytes.Length];
            for (int i = 0; i < res.Length; i++)
            {
                bool on = m == null || m.Bytes[i / ch * m.NumberOfChannels] != 0;
                res[i] = on ? (byte)(a.Bytes[i] & b.Bytes[i]) : (byte)0;
            }
            d.Resize(a.Rows, a.Cols, ch);
            d.Bytes = res;
        }
    }
}

namespace Emgu.CV.Structure
{
    public struct Bgr
    {
    }
}
