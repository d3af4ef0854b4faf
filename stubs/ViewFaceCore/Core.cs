// 替身：ViewFaceCore.Core 的 FaceDetector、FaceLandmarker、FaceQuality、FaceRecognizer（真实的是 SeetaFace6 神经网络模型）
// 人脸 = 图中一块块相连的标记色区域（与摄像头替身画脸所用颜色相同：RGB 230,180,140）；
// 关键点按脸框比例标出；质量按脸框大小与亮度评级；特征值取自脸框内像素的灰度分布
using System;
using System.Collections.Generic;
using System.Linq;
using ViewFaceCore.Configs;
using ViewFaceCore.Model;

namespace ViewFaceCore.Core
{
    internal static class FaceRegion
    {
        // 五个关键点在脸框里的位置（左眼、右眼、鼻尖、左嘴角、右嘴角）
        internal static readonly double[,] PointRatio = { { 0.3, 0.38 }, { 0.7, 0.38 }, { 0.5, 0.55 }, { 0.35, 0.75 }, { 0.65, 0.75 } };

        internal static int Gray(FaceImage image, int x, int y)
        {
            int i = (y * image.Width + x) * image.Channels;
            return (image.Buffer[i + 2] * 299 + image.Buffer[i + 1] * 587 + image.Buffer[i] * 114) / 1000;
        }

        /// <summary>
        /// 由关键点还原脸框 {x, y, w, h}
        /// </summary>
        internal static double[] FromPoints(FaceMarkPoint[] points)
        {
            double w = (points[1].X - points[0].X) / (PointRatio[1, 0] - PointRatio[0, 0]);
            double h = (points[3].Y - points[0].Y) / (PointRatio[3, 1] - PointRatio[0, 1]);
            return new[] { points[0].X - PointRatio[0, 0] * w, points[0].Y - PointRatio[0, 1] * h, w, h };
        }

        /// <summary>
        /// 框内各格的平均灰度（grid × grid 格），框外的部分不计
        /// </summary>
        internal static float[] CellMeans(FaceImage image, double[] box, int grid)
        {
            var res = new float[grid * grid];
            for (int cy = 0; cy < grid; cy++)
            {
                for (int cx = 0; cx < grid; cx++)
                {
                    int x0 = Math.Max(0, (int)(box[0] + box[2] * cx / grid)), x1 = Math.Min(image.Width, (int)(box[0] + box[2] * (cx + 1) / grid));
                    int y0 = Math.Max(0, (int)(box[1] + box[3] * cy / grid)), y1 = Math.Min(image.Height, (int)(box[1] + box[3] * (cy + 1) / grid));
                    long sum = 0, n = 0;
                    for (int y = y0; y < y1; y++)
                    {
                        for (int x = x0; x < x1; x++, n++)
                        {
                            sum += Gray(image, x, y);
                        }
                    }
                    res[cy * grid + cx] = n == 0 ? 0 : (float)sum / n;
                }
            }
            return res;
        }
    }

    public class FaceDetector : IDisposable
    {
        private const int MarkerR = 230, MarkerG = 180, MarkerB = 140, Tolerance = 40;

        /// <summary>
        /// 找出标记色的各个相连区域，每块（够大的）算一张脸；分数看区域填满外接框的程度与椭圆（π/4）有多接近
        /// </summary>
        public FaceInfo[] Detect(FaceImage image)
        {
            int w = image.Width, h = image.Height, ch = image.Channels;
            var buf = image.Buffer;
            var mask = new bool[w * h];
            for (int i = 0; i < w * h; i++)
            {
                mask[i] = Math.Abs(buf[i * ch + 2] - MarkerR) <= Tolerance && Math.Abs(buf[i * ch + 1] - MarkerG) <= Tolerance && Math.Abs(buf[i * ch] - MarkerB) <= Tolerance;
            }
            var faces = new List<FaceInfo>();
            var stack = new int[w * h];
            int minArea = Math.Max(64, w * h / 400);
            for (int start = 0; start < w * h; start++)
            {
                if (!mask[start])
                {
                    continue;
                }
                int top = 0, count = 0, minX = w, minY = h, maxX = 0, maxY = 0;
                stack[top++] = start;
                mask[start] = false;
                while (top > 0)
                {
                    int p = stack[--top], x = p % w, y = p / w;
                    count++;
                    minX = Math.Min(minX, x); maxX = Math.Max(maxX, x);
                    minY = Math.Min(minY, y); maxY = Math.Max(maxY, y);
                    if (x > 0 && mask[p - 1]) { mask[p - 1] = false; stack[top++] = p - 1; }
                    if (x < w - 1 && mask[p + 1]) { mask[p + 1] = false; stack[top++] = p + 1; }
                    if (y > 0 && mask[p - w]) { mask[p - w] = false; stack[top++] = p - w; }
                    if (y < h - 1 && mask[p + w]) { mask[p + w] = false; stack[top++] = p + w; }
                }
                if (count < minArea)
                {
                    continue;
                }
                var rect = new FaceRect { X = minX, Y = minY, Width = maxX - minX + 1, Height = maxY - minY + 1 };
                double fill = (double)count / (rect.Width * rect.Height);
                faces.Add(new FaceInfo { Location = rect, Score = (float)Math.Max(0, Math.Min(1, 1 - 2 * Math.Abs(fill - Math.PI / 4))) });
            }
            return faces.OrderByDescending(f => f.Location.Width * f.Location.Height).ToArray();
        }

        public void Dispose() { }
    }

    public class FaceLandmarker : IDisposable
    {
        public FaceLandmarker(FaceLandmarkConfig config = null)
        {
        }

        /// <summary>
        /// 在脸框内标出五个关键点
        /// </summary>
        public FaceMarkPoint[] Mark(FaceImage image, FaceInfo info)
        {
            var r = info.Location;
            var points = new FaceMarkPoint[FaceRegion.PointRatio.GetLength(0)];
            for (int i = 0; i < points.Length; i++)
            {
                points[i] = new FaceMarkPoint { X = r.X + r.Width * FaceRegion.PointRatio[i, 0], Y = r.Y + r.Height * FaceRegion.PointRatio[i, 1] };
            }
            return points;
        }

        public void Dispose() { }
    }

    public class FaceQuality : IDisposable
    {
        /// <summary>
        /// 亮度按脸框内平均灰度评级（100~210 高，70~230 中，其余低）；其他类型按脸框短边评级（≥120 高，≥80 中，其余低）
        /// </summary>
        public QualityResult Detect(FaceImage image, FaceInfo info, FaceMarkPoint[] points, QualityType type)
        {
            var r = info.Location;
            if (type == QualityType.Brightness)
            {
                var mean = FaceRegion.CellMeans(image, new double[] { r.X, r.Y, r.Width, r.Height }, 1)[0];
                var level = mean >= 100 && mean <= 210 ? QualityLevel.High : mean >= 70 && mean <= 230 ? QualityLevel.Medium : QualityLevel.Low;
                return new QualityResult { Level = level, Score = mean };
            }
            int size = Math.Min(r.Width, r.Height);
            return new QualityResult { Level = size >= 120 ? QualityLevel.High : size >= 80 ? QualityLevel.Medium : QualityLevel.Low, Score = size };
        }

        public void Dispose() { }
    }

    public class FaceRecognizer : IDisposable
    {
        private const float Threshold = 0.62f;

        /// <summary>
        /// 特征值：关键点还原出脸框，取框内中部（去掉背景占的四角）分成 16×16 格，各格平均灰度去均值后归一
        /// </summary>
        public float[] Extract(FaceImage image, FaceMarkPoint[] points)
        {
            var box = FaceRegion.FromPoints(points);
            var inner = new[] { box[0] + box[2] * 0.2, box[1] + box[3] * 0.2, box[2] * 0.6, box[3] * 0.7 };
            var feature = FaceRegion.CellMeans(image, inner, 16);
            var mean = feature.Average();
            var norm = Math.Sqrt(feature.Sum(v => (v - mean) * (v - mean)));
            return feature.Select(v => norm == 0 ? 0f : (float)((v - mean) / norm)).ToArray();
        }

        private float Compare(float[] lfs, float[] rfs)
        {
            if (lfs == null || rfs == null || lfs.Length != rfs.Length)
            {
                return 0;
            }
            float sum = 0;
            for (int i = 0; i < lfs.Length; i++)
            {
                sum += lfs[i] * rfs[i];
            }
            return sum;
        }

        public bool IsSelf(float[] lfs, float[] rfs)
        {
            return Compare(lfs, rfs) > Threshold;
        }

        public void Dispose() { }
    }
}
