/*
 * Finds faces in a Bitmap by handing its pixels to a native face detector and turning the
 * detector's raw result bytes into rectangles with confidences. AutoFaceDetect picks the x64 or
 * x86 entry by process bitness. Both entries flatten the bitmap with getBGR into tightly packed
 * 24-bit rows and copy them to unmanaged memory. They then call the native function with one
 * shared result buffer and parse up to 100 records. A single lock serializes every detection,
 * because all calls pass that same static buffer.
 */
using JaltaVio.OTSClient.Model.App.AppModel.CameraPlayer;
using JaltaVio.OTSClient.Utils.GlobalLog;
using JaltaVio.OTSClient.Utils.Json;
using JaltaVio.OTSClient.Utils.Extend;
using System.Drawing.Imaging;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Drawing;

namespace JaltaVio.OTSClient.Business.CameraPlayerCode
{
    public static class DetectFace
    {
        /// <summary>
        /// Serializes both detection entries, which pass the same faceResPtr buffer to the native
        /// call.
        /// </summary>
        private static readonly object Lock = new object();
        /// <summary>
        /// 128 KiB of unmanaged memory, allocated once when the type is initialized and reused by
        /// every native call.
        /// </summary>
        private static IntPtr faceResPtr = Marshal.AllocHGlobal(1024 * 128);//人脸识别结果指针
        /// <summary>
        /// 人脸识别 x86
        /// </summary>
        /// <param name="picFiles">照片</param>
        /// <param name="rects">人脸坐标</param>
        /// <returns>识别出的人脸个数</returns>
        public unsafe static int FaceDetectx86(Bitmap picFiles, out List<DetectFaceBackModel> rects, int thresold = 60)
        {
            var gp = new JaltaVio.OTSClient.Utils.GlobalLog.WriteGloablLogParam("FaceDetect");
            JaltaVio.OTSClient.Utils.GlobalLog.GlobalLogHelper.WriteGloablLog(gp, NowGlobalLogState.操作日志, "开始了", null);
            lock (Lock)
            {
                int faceNum = 0;
                rects = new List<DetectFaceBackModel>();
                try
                {
                    int wide = 0, height = 0, pitch = 0;
                    // getBGR fills wide, height and pitch; pitch comes back as width * 3 because
                    // row padding has been removed.
                    Byte[] bgr_bytes = getBGR(picFiles, ref wide, ref height, ref pitch);
                    // The native function takes a raw pointer, so the packed pixels are copied to
                    // unmanaged memory and released after parsing.
                    IntPtr imgPtr = Marshal.AllocHGlobal(bgr_bytes.Length);
                    Marshal.Copy(bgr_bytes, 0, imgPtr, bgr_bytes.Length);
                    Stopwatch sw = new Stopwatch();
                    sw.Start();
                    IntPtr cascadefacePtr = DetectFaceResourceReference.facedetect_cnn(faceResPtr, imgPtr, wide, height, pitch);
                    sw.Stop();
                    // The result is read as a 4-byte face count followed by 284-byte records;
                    // 28404 = 4 + 100 * 284, enough for the 100 records the loop can read.
                    byte[] cascadeface = new byte[28404];
                    Marshal.Copy(cascadefacePtr, cascadeface, 0, 28404);
                    // Little-endian 32-bit count: bytes 1,0,0,0 give 1; bytes 0,1,0,0 give 256.
                    faceNum = cascadeface[3] * 256 * 256 * 256 + cascadeface[2] * 256 * 256 + cascadeface[1] * 256 + cascadeface[0];
                    JaltaVio.OTSClient.Utils.GlobalLog.GlobalLogHelper.WriteGloablLog(gp, NowGlobalLogState.操作日志, "识别结束", null);
                    if (faceNum > 0)
                    {
                        JaltaVio.OTSClient.Utils.GlobalLog.GlobalLogHelper.WriteGloablLog(gp, NowGlobalLogState.操作日志, "有脸", null, new JaltaVio.OTSClient.Utils.GlobalLog.GlobalLogParamModel("faceNum", faceNum));
                        // At most 100 records are parsed, matching the copied buffer size. Each
                        // record starts at 4 + 284 * r and holds 16-bit values, low byte first,
                        // read here as confidence, x, y, width, height; for r = 1 confidence comes
                        // from bytes 288 and 289.
                        for (int r = 0; r < faceNum && r < 100; r++)
                        {
                            int confidence = cascadeface[(5 + 284 * r) + 0] * 256 + cascadeface[(4 + 284 * r) + 0];
                            int x = cascadeface[(7 + 284 * r) + 0] * 256 + cascadeface[(6 + 284 * r) + 0];
                            int y = cascadeface[(9 + 284 * r) + 0] * 256 + cascadeface[(8 + 284 * r) + 0];
                            int w = cascadeface[(11 + 284 * r) + 0] * 256 + cascadeface[(10 + 284 * r) + 0];
                            int h = cascadeface[(13 + 284 * r) + 0] * 256 + cascadeface[(12 + 284 * r) + 0];
                            // Strictly greater than: with the default 60, a confidence of exactly
                            // 60 is dropped.
                            if (confidence > thresold)
                            {
                                var rect = new DetectFaceBackModel()
                                {
                                    rect = new System.Drawing.Rectangle(x, y, w, h),
                                    confindence = confidence
                                };
                                rects.Add(rect);
                            }
                        }
                        // The returned count is the number of faces kept after thresholding, not
                        // the raw native count.
                        faceNum = rects.Count;
                    }
                    picFiles.Dispose();
                    bgr_bytes = null;
                    Marshal.FreeHGlobal(imgPtr);
                }
                catch (Exception ex)
                {
                    // On failure the error is logged and faceNum is returned as it stood, with
                    // rects holding whatever was added before the failure.
                    JaltaVio.OTSClient.Utils.GlobalLog.GlobalLogHelper.WriteGloablLog(gp, NowGlobalLogState.操作日志, "人脸异常", null, new JaltaVio.OTSClient.Utils.GlobalLog.GlobalLogParamModel("Exception", ex));
                }
                return faceNum;
            }
        }

        /// <summary>
        /// 人脸识别 处理
        /// x64
        /// </summary>
        /// <param name="picFiles"></param>
        /// <param name="rects"></param>
        /// <returns></returns>
        public unsafe static int FaceDetectx64(Bitmap picFiles, out List<DetectFaceBackModel> rects, int thresold = 60)
        {
            lock (Lock)
            {
                int faceNum = 0;
                rects = new List<DetectFaceBackModel>();
                try
                {
                    int wide = 0, height = 0, pitch = 0;
                    Byte[] bgr_bytes = getBGR(picFiles, ref wide, ref height, ref pitch);
                    IntPtr imgPtr = Marshal.AllocHGlobal(bgr_bytes.Length);
                    Marshal.Copy(bgr_bytes, 0, imgPtr, bgr_bytes.Length);
                    Stopwatch sw = new Stopwatch();
                    sw.Start();
                    // Same flow as FaceDetectx86 but through the 64-bit library and without
                    // logging.
                    IntPtr cascadefacePtr = DetectFaceResourceReference.facedetect_cnn64(faceResPtr, imgPtr, wide, height, pitch);
                    sw.Stop();
                    byte[] cascadeface = new byte[28404];
                    Marshal.Copy(cascadefacePtr, cascadeface, 0, 28404);
                    faceNum = cascadeface[3] * 256 * 256 * 256 + cascadeface[2] * 256 * 256 + cascadeface[1] * 256 + cascadeface[0];
                    if (faceNum > 0)
                    {
                        for (int r = 0; r < faceNum && r < 100; r++)
                        {
                            // Here the first four 16-bit values of a record are read as x, y,
                            // width, height and the fifth as confidence, unlike the x86 path,
                            // which reads confidence first.
                            int x = cascadeface[(5 + 284 * r) + 0] * 256 + cascadeface[(4 + 284 * r) + 0];
                            int y = cascadeface[(7 + 284 * r) + 0] * 256 + cascadeface[(6 + 284 * r) + 0];
                            int w = cascadeface[(9 + 284 * r) + 0] * 256 + cascadeface[(8 + 284 * r) + 0];
                            int h = cascadeface[(11 + 284 * r) + 0] * 256 + cascadeface[(10 + 284 * r) + 0];
                            int confidence = cascadeface[(13 + 284 * r) + 0] * 256 + cascadeface[(12 + 284 * r) + 0];
                            if (confidence > thresold)
                            {
                                var rect = new DetectFaceBackModel()
                                {
                                    rect = new System.Drawing.Rectangle(x, y, w, h),
                                    confindence = confidence
                                };
                                rects.Add(rect);
                            }
                        }
                        faceNum = rects.Count;
                    }
                    picFiles.Dispose();
                    bgr_bytes = null;
                    Marshal.FreeHGlobal(imgPtr);
                }
                catch (Exception)
                {
                }
                // Exceptions are swallowed without logging; the caller gets faceNum as it stood
                // when the failure happened.
                return faceNum;
            }
        }






        public static List<DetectFaceBackModel> AutoFaceDetect(Bitmap cameraFrame)
        {
            // Placeholder entry (confidence 101, 1x1 rectangle at 1,1) is returned only when
            // cameraFrame is null; otherwise the out argument replaces this list with the real
            // detections, which may be empty.
            List<DetectFaceBackModel> ReDetectFaceBackModel = new List<DetectFaceBackModel>();
            ReDetectFaceBackModel.Add(new DetectFaceBackModel()
            {
                confindence = 101,
                rect = new Rectangle(1, 1, 1, 1)
            });
            if (cameraFrame != null)
            {
                // Bitness decides which native library is loaded; the face count the detector
                // returns is not used here.
                if (Environment.Is64BitProcess)
                {
                    FaceDetectx64(cameraFrame, out ReDetectFaceBackModel, thresold: 60);
                }
                else
                {
                    FaceDetectx86(cameraFrame, out ReDetectFaceBackModel, thresold: 60);
                }
            }
            return ReDetectFaceBackModel;
        }





        /// <summary>
        /// 取bitmap宽、高、像素块、pitch、并去掉每行末尾的对齐填充
        /// </summary>
        /// <param name="image"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="pitch"></param>
        /// <returns></returns>
        private static Byte[] getBGR(Bitmap image, ref int width, ref int height, ref int pitch)
        {
            Bitmap src = image;
            // Locking as Format24bppRgb gives 3 bytes per pixel in any case, stored by GDI+ in B,
            // G, R order, with each row padded to a multiple of 4 bytes.
            BitmapData bmd = src.LockBits(new Rectangle(0, 0, src.Width, src.Height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
            IntPtr mPtr = bmd.Scan0;
            int bytes = bmd.Height * Math.Abs(bmd.Stride);
            Byte[] rgbValues = new Byte[bytes];
            Marshal.Copy(mPtr, rgbValues, 0, bytes);
            width = bmd.Width;
            height = bmd.Height;
            pitch = Math.Abs(bmd.Stride);
            int lineLen = width * 3;
            Byte[] bgr_bytes = new Byte[lineLen * height];
            // Cuts the padding from each row: for width 641, stride is 1924 and lineLen 1923, so
            // 1923 bytes go from offset i * 1924 to i * 1923.
            for (int i = 0; i < height; i++)
                Array.Copy(rgbValues, i * pitch, bgr_bytes, i * lineLen, lineLen);
            // pitch now describes the packed array that is returned, not the locked bitmap.
            pitch = lineLen;
            // Only the lock is released; the caller still owns the bitmap and disposes it.
            image.UnlockBits(bmd);
            return bgr_bytes;
        }
    }
}
