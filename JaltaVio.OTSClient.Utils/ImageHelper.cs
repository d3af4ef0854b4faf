using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Web;

namespace JaltaVio.OTSClient.Utils
{
    public static class ImageHelper
    {
        #region 等比例裁剪用

        private static int gcd(int w, int h)
        {
            if (w % h != 0)
                return gcd(h, w % h);
            return h;
        }

        private static Size GetImageRatio(int w, int h)
        {
            int r = gcd(w, h);
            return new Size(w/r, h/r);
        }

        #endregion


        /// <summary>
        /// 锁定比例中心裁剪图片
        /// </summary>
        /// <param name="bmp"></param>
        /// <param name="LockWidth">宽度（倍速时可输入2的倍数）</param>
        /// <param name="LockHeight">高度（倍速时可输入2的倍数）</param>
        /// <returns></returns>
        public static Bitmap LockSizeMiddleCut(Bitmap bmp, int LockWidth, int LockHeight)
        {
            var img_NULLReturn = new Bitmap(LockWidth, LockHeight);
            try
            {
                if (bmp.Width == LockWidth && bmp.Height == LockHeight)
                {
                    img_NULLReturn = bmp;
                }
                else
                {
                    Size s_LockRatio = GetImageRatio(LockWidth, LockHeight);
                    int n_originalW = bmp.Width;
                    int n_originalH = bmp.Height;
                    Rectangle recFrom = new Rectangle();
                    Rectangle recTo = new Rectangle(0, 0, LockWidth, LockHeight);
                    Size s_w = new Size(n_originalW, (n_originalW*s_LockRatio.Height)/s_LockRatio.Width);
                    Size s_h = new Size(n_originalH*s_LockRatio.Width/s_LockRatio.Height, n_originalH);
                    Size s_Result = new Size(0, 0);
                    if (s_w.Width <= n_originalW && s_w.Height <= n_originalH)
                    {
                        s_Result = s_w;
                    }
                    else if (s_h.Width <= n_originalW && s_h.Height <= n_originalH)
                    {
                        s_Result = s_h;
                    }

                    if (s_Result.Width < n_originalW)
                    {
                        recFrom.X = (n_originalW/2) - (s_Result.Width/2);
                        recFrom.Y = 0;
                    }
                    else if (s_Result.Height < n_originalH)
                    {
                        recFrom.X = 0;
                        recFrom.Y = (n_originalH/2) - (s_Result.Height/2);
                    }

                    recFrom.Width = s_Result.Width;
                    recFrom.Height = s_Result.Height;

                    Bitmap resizedBmp = new Bitmap(LockWidth, LockHeight);
                    Graphics graphics = Graphics.FromImage(resizedBmp);
                    graphics.Clear(Color.Transparent);
                    graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighSpeed;
                    graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
                    graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                    graphics.DrawImage(bmp, recTo, recFrom, GraphicsUnit.Pixel);
                    graphics.Dispose();
                    img_NULLReturn = resizedBmp;
                    bmp.Dispose();
                }
            }
            catch
            {
            }
            return img_NULLReturn;
        }

        [HandleProcessCorruptedStateExceptions]
        public static Bitmap Cut(Bitmap bmp, int StartX, int StartY, int iWidth, int iHeight)
        {
            if (bmp == null)
                return null;
            int w = bmp.Width;
            int h = bmp.Height;
            if (StartX >= w || StartY >= h)
            {
                return null;
            }
            if (StartX + iWidth > w)
                iWidth = w - StartX;
            if (StartY + iHeight > h)
                iHeight = h - StartY;
            try
            {
                Bitmap bitmap = new Bitmap(iWidth, iHeight, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                Graphics g = Graphics.FromImage(bitmap);
                g.DrawImage(bmp, new Rectangle(0, 0, iWidth, iHeight),
                    new Rectangle(StartX, StartY, iWidth, iHeight),
                    GraphicsUnit.Pixel);
                g.Dispose();
                return bitmap;
            }
            catch (Exception)
            {
                return null;
            }
        }


        public static Bitmap GetThumbnail(Bitmap b, int destWidth, int destHeight, int destquality)
        {
            System.Drawing.Image imgSource = b;
            ImageFormat thisFormat = imgSource.RawFormat;

            int sW = 0, sH = 0;
            // 按比例缩放
            int sWidth = imgSource.Width;
            int sHeight = imgSource.Height;

            if (sHeight > destHeight || sWidth > destWidth)
            {
                if ((sWidth*destHeight) > (sHeight*destWidth))
                {
                    sW = destWidth;
                    sH = (destWidth*sHeight)/sWidth;
                }
                else
                {
                    sH = destHeight;
                    sW = (sWidth*destHeight)/sHeight;
                }
            }
            else
            {
                sW = sWidth;
                sH = sHeight;
            }

            Bitmap outBmp = new Bitmap(destWidth, destHeight);
            Graphics g = Graphics.FromImage(outBmp);
            g.Clear(Color.Transparent);

            // 设置画布的描绘质量
            g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            g.DrawImage(imgSource, new Rectangle((destWidth - sW)/2, (destHeight - sH)/2, sW, sH), 0, 0, imgSource.Width,
                imgSource.Height, GraphicsUnit.Pixel);
            g.Dispose();
            //以下代码为保存图片时，设置压缩质量 
            EncoderParameters encoderParams = new EncoderParameters();
            long[] quality = new long[1];
            quality[0] = destquality;

            EncoderParameter encoderParam = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, quality);
            encoderParams.Param[0] = encoderParam;

            //获得包含有关内置图像编码解码器的信息的ImageCodecInfo 对象。 
            ImageCodecInfo jpegICIinfo = System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders().FirstOrDefault(p => p.FormatDescription.ToUpper().Equals("JPEG"));

            MemoryStream ms = new MemoryStream();
            outBmp.Save(ms, jpegICIinfo, encoderParams);
            ms.Position = 0;
            System.Drawing.Image image = System.Drawing.Image.FromStream(ms);
            outBmp.Dispose();

            imgSource.Dispose();
            return (Bitmap) image;
        }

        /// <summary>
        /// 图片转为base64编码的字符串
        /// </summary>
        /// <param name="bmp">图片</param>
        /// <returns>编码后的Base64字符串</returns>
        public static string ImgToBase64String(this Bitmap bmp)
        {
            try
            {
                if (bmp != null)
                {
                    var ms = new MemoryStream();
                    bmp.Save(ms, ImageFormat.Jpeg);

                    var arr = new byte[ms.Length];
                    ms.Position = 0;
                    ms.Read(arr, 0, (int) ms.Length);
                    ms.Close();

                    return Convert.ToBase64String(arr);
                }
                return "";
            }
            catch (Exception error)
            {
                LogHelper.WriteErrorLog("ImgToBase64String()", 5, error);
                return null;
            }
        }

        /// <summary>
        /// 将Base64的字符串转换为图片
        /// </summary>
        /// <param name="strbase64">Base64的字符串</param>
        /// <returns>获得到的图片</returns>
        public static Bitmap Base64StringToImage(this string strbase64)
        {
            try
            {
                var ms = new MemoryStream(Convert.FromBase64String(strbase64));

                Bitmap bmp;
                using (var src = new Bitmap(ms))
                {
                    bmp = new Bitmap(src);
                }

                ms.Close();

                return bmp;
            }
            catch (Exception error)
            {
                LogHelper.WriteErrorLog("Base64StringToImage()", 5, error);
                return null;
            }
        }

        /// <summary>
        /// 将json字符串中的base64图片 转换成普通字符串
        /// </summary>
        /// <param name="strBase64"></param>
        /// <returns></returns>
        public static string Base64StringToNormalString(string strBase64)
        {
            MemoryStream ms = new MemoryStream(Convert.FromBase64String(strBase64.Substring(strBase64.IndexOf(",") + 1)));
            using (System.Drawing.Image no1 = System.Drawing.Image.FromStream(ms))
            {
                ms.Close();
                return no1.ToString();
            }
        }

        /// <summary>
        /// 解码Base64图片字符串为图片文件
        /// </summary>
        /// <param name="dataURL">解码字符串</param>
        /// <param name="imgName">生成图片名称</param>
        /// <returns></returns>
        public static string decodeBase64ToImage(string dataURL, string imgName)
        {
            string fileName = "";
            //取数据的第二部分
            string strBase64 = dataURL.Substring(dataURL.IndexOf(",") + 1);
            try
            {
                MemoryStream ms = new MemoryStream(Convert.FromBase64String(strBase64));
                Bitmap bmp = new Bitmap(ms);
                fileName = "Knowledge_" + imgName + ".jpg";
                string file_path = HttpRuntime.AppDomainAppPath.ToString();
                string filePath = HttpContext.Current.Server.MapPath(HttpContext.Current.Request.ApplicationPath.ToString()) + fileName;
                bmp.Save(filePath, System.Drawing.Imaging.ImageFormat.Jpeg);
                ms.Close();
                bmp.Dispose();
            }
            catch (Exception ex)
            {

            }
            return fileName;


        }

        public class KeyValueData<KeyType, ValueType>
        {
            public KeyValueData(KeyType _k, ValueType _v)
            {
                Key = _k;
                Value = _v;
            }

            public KeyType Key { get; set; }
            public ValueType Value { get; set; }
        }

        public static List<KeyValueData<int, double>> ReckonColorSafe(Bitmap checkBitmap)
        {
            List<KeyValueData<int, double>> returnValue = new List<KeyValueData<int, double>>();
            Bitmap checkbmp = checkBitmap == null ? null : (Bitmap)checkBitmap.Clone();
            try
            {
                if (checkBitmap == null || checkBitmap.Width == 0 || checkBitmap.Height == 0)
                    return returnValue;
                int blackNum = 0;
                int whiteNum = 0;
                int grayNum = 0;
                int colorNum = 0;
                byte blackW = 248;
                byte whiteB = 10;
                for (int i = 0; i < checkbmp.Width; i++)
                {
                    for (int j = 0; j < checkbmp.Height; j++)
                    {
                        var pix = checkbmp.GetPixel(i, j);
                        if (pix.R <= whiteB && pix.G <= whiteB && pix.B <= whiteB)
                        {
                            whiteNum++;
                        }
                        else if (pix.R >= blackW && pix.G >= blackW && pix.B >= blackW)
                        {
                            blackNum++;
                        }
                        else if (Math.Abs(pix.R - pix.G)<5 && Math.Abs(pix.R - pix.B)<5)
                        {
                            grayNum++;
                        }
                        else
                        {
                            colorNum++;
                        }
                    }
                }
                int total = checkBitmap.Width * checkBitmap.Height;
                returnValue.Add(new KeyValueData<int, double>(0, double.Parse((Convert.ToDouble(blackNum) / Convert.ToDouble(total)).ToString("0.00000000000000000000"))));
                returnValue.Add(new KeyValueData<int, double>(1, double.Parse((Convert.ToDouble(whiteNum) / Convert.ToDouble(total)).ToString("0.00000000000000000000"))));
                returnValue.Add(new KeyValueData<int, double>(2, double.Parse((Convert.ToDouble(grayNum) / Convert.ToDouble(total)).ToString("0.00000000000000000000"))));
            }
            catch
            {
            }
            checkbmp?.Dispose();
            return returnValue;
        }
    }
}
