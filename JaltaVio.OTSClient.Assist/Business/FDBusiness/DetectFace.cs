/*
 * Detects faces in a Bitmap and checks a captured face against a stored reference face.
 * AutoFaceDetect picks the path: "V2" uses the ViewFaceCore FaceDetector, and any other value uses
 * a native CNN detector from a 32- or 64-bit DLL. The native paths are fed the tightly packed
 * 24-bit pixel rows that getBGR produces, and they parse a fixed-layout result block. All methods
 * except GetBasePhotoExtract run under one static lock, which also guards the shared native result
 * buffer. GetBasePhotoExtract yields the float feature array that FaceExtractDetect later passes
 * to IsSelf as baseImgFloat.
 */
using JaltaVio.OTSClient.Assist.Model.FDModel;
using ViewFaceCore;
using ViewFaceCore.Configs;
using ViewFaceCore.Core;
using ViewFaceCore.Model;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using JaltaVio.OTSClient.Utils.GlobalLog;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;


namespace JaltaVio.OTSClient.Assist.Business.FDBusiness
{
    /// <summary>
    /// 人脸检测类
    /// </summary>
    public static class DetectFace
    {
        #region 全局静态

        /// <summary>
        /// 人脸检测静态锁
        /// </summary>
        private static readonly object Lock = new object();

        /// <summary>
        /// Unmanaged scratch area of 0x200 * 256 = 131072 bytes, passed to both native detectors as
        /// result_buffer. It is allocated once for the life of the class and shared by every native
        /// call, so it may only be used while holding Lock. The 4 + 284 * 100 = 28404 bytes parsed
        /// after detection fit well inside it.
        /// </summary>
        private static IntPtr faceResPtr = Marshal.AllocHGlobal(0x200 * 256);

        #endregion

        #region x86

        /// <summary>
        /// 32位人脸检测
        /// </summary>
        /// <param name="picFiles">
        /// 传入人脸图片
        /// </param>
        /// <param name="thresold">
        /// 检测识别度，默认是60
        /// </param>
        /// <returns>
        /// 人脸数目 0表示未识别到 -1人脸异常
        /// </returns>
        public static int FaceDetectx86(System.Drawing.Bitmap picFiles, out List<DetectFaceBackModel> rects, int thresold = 60)
        {
            var globalLogEntity = new WriteGloablLogParam("FaceDetectx86");
            GlobalLogHelper.WriteGloablLog(globalLogEntity, NowGlobalLogState.运行中, "开始计算人脸检测", null,
                 new GlobalLogParamModel[] { });
            // The lock covers the whole detection, including reuse of faceResPtr. The start log
            // entry above is written before the lock is taken, so it can appear while another
            // detection is still running.
            lock (Lock)
            {
                var faceNum = 0;
                rects = new List<DetectFaceBackModel>();
                try
                {
                    var width = 0;
                    var height = 0;
                    var pitch = 0;
                    // getBGR strips stride padding from each row, so the pitch it returns is
                    // always width * 3, which is the row step the native detector is given.
                    var arrayBytes = getBGR(picFiles, out width, out height, out pitch);
                    // The native function takes a raw pointer, so the pixels are copied into
                    // unmanaged memory here; this block is released by FreeHGlobal at the end of
                    // the try.
                    var imgData = Marshal.AllocHGlobal(arrayBytes.Length);
                    Marshal.Copy(arrayBytes, 0, imgData, arrayBytes.Length);
                    Stopwatch stopwatch = new Stopwatch();
                    stopwatch.Start();
                    // Returns a pointer to the result block. It holds a 4-byte little-endian face
                    // count followed by records of 284 bytes each, and only up to 100 records are
                    // read.
                    var faces = DetectFaceResourceReference.facedetect_cnn(faceResPtr, imgData, width, height, pitch);
                    stopwatch.Stop();
                    // The full 4 + 284 * 100 = 28404 bytes are copied whatever the face count, so
                    // every record index below 100 is in range.
                    byte[] buffer = new byte[4 + 284 * 100];
                    Marshal.Copy(faces, buffer, 0, 4 + 284 * 100);
                    // Builds the count from four little-endian bytes; for example, bytes 03 00 00
                    // 00 give 3.
                    faceNum = buffer[3] * 256 * 256 * 256 + buffer[2] * 256 * 256 + buffer[1] * 256 + buffer[0];
                    GlobalLogHelper.WriteGloablLog(globalLogEntity, NowGlobalLogState.运行中, "识别结束", null, new GlobalLogParamModel[] { });
                    if (faceNum > 0)
                    {
                        GlobalLogHelper.WriteGloablLog(globalLogEntity, NowGlobalLogState.运行中, "识别出人脸，人脸数为" + faceNum, null,
                             new GlobalLogParamModel("faceNum", faceNum));
                        // The i < 100 bound keeps reads inside the copied buffer even if the
                        // native count is larger.
                        for (var i = 0; i < faceNum && i < 100; i++)
                        {
                            // Record i starts at byte 4 + 284 * i and is read as five 16-bit
                            // little-endian values, with confidence first and then x, y, w, h in
                            // this 32-bit layout. For example, for i = 1, confidence comes from
                            // bytes 288 and 289; values 75 and 0 give 75.
                            var conf = buffer[5 + 284 * i] * 256 + buffer[4 + 284 * i];
                            var x = buffer[7 + 284 * i] * 256 + buffer[6 + 284 * i];
                            var y = buffer[9 + 284 * i] * 256 + buffer[8 + 284 * i];
                            var w = buffer[11 + 284 * i] * 256 + buffer[10 + 284 * i];
                            var h = buffer[13 + 284 * i] * 256 + buffer[12 + 284 * i];
                            // The comparison is strict, so a confidence equal to the threshold (60
                            // by default) is dropped.
                            if (conf > thresold)
                            {
                                DetectFaceBackModel model = new DetectFaceBackModel()
                                {
                                    rect = new Rectangle(x, y, w, h),
                                    confindence = conf
                                };
                                rects.Add(model);
                            }
                        }
                        // The returned count is the number of faces that passed the threshold, not
                        // the native count. For example, a raw count of 3 with confidences 90, 55
                        // and 61 returns 2.
                        faceNum = rects.Count;
                        GlobalLogHelper.WriteGloablLog(globalLogEntity, NowGlobalLogState.运行中,
                    "在识别度为" + thresold + "时，人脸数为" + faceNum, null,
                            new GlobalLogParamModel("faceNum", faceNum));
                    }
                    // On success the caller's bitmap is disposed here, so callers must not use it
                    // after this method returns.
                    picFiles.Dispose();
                    arrayBytes = null;
                    Marshal.FreeHGlobal(imgData);
                }
                catch (Exception ex)
                {
                    GlobalLogHelper.WriteGloablLog(globalLogEntity, NowGlobalLogState.运行中, "人脸异常", ex,
                             new GlobalLogParamModel("Exception", ex));
                    // -1 marks failure to AutoFaceDetect; rects still holds whatever had been
                    // added before the exception.
                    faceNum = -1;
                }
                return faceNum;
            }
        }
        #endregion

        #region x64
        /// <summary>
        /// 64位人脸检测
        /// </summary>
        public static int FaceDetectx64(System.Drawing.Bitmap picFiles, out List<DetectFaceBackModel> rects, int thresold = 60)
        {
            var globalLogEntity = new WriteGloablLogParam("FaceDetectx64");
            GlobalLogHelper.WriteGloablLog(globalLogEntity, NowGlobalLogState.运行中, "开始计算人脸检测", null,
                 new GlobalLogParamModel[] { });
            lock (Lock)
            {
                var faceNum = 0;
                rects = new List<DetectFaceBackModel>();
                try
                {
                    var width = 0;
                    var height = 0;
                    var pitch = 0;
                    var arrayBytes = getBGR(picFiles, out width, out height, out pitch);
                    var imgData = Marshal.AllocHGlobal(arrayBytes.Length);
                    Marshal.Copy(arrayBytes, 0, imgData, arrayBytes.Length);
                    Stopwatch stopwatch = new Stopwatch();
                    stopwatch.Start();
                    // Same flow as FaceDetectx86, but through the 64-bit entry point, whose record
                    // layout differs.
                    var faces = DetectFaceResourceReference.facedetect_cnn64(faceResPtr, imgData, width, height, pitch);
                    stopwatch.Stop();
                    byte[] buffer = new byte[4 + 284 * 100];
                    Marshal.Copy(faces, buffer, 0, 4 + 284 * 100);
                    faceNum = buffer[3] * 256 * 256 * 256 + buffer[2] * 256 * 256 + buffer[1] * 256 + buffer[0];
                    GlobalLogHelper.WriteGloablLog(globalLogEntity, NowGlobalLogState.运行中, "识别结束", null, new GlobalLogParamModel[] { });
                    if (faceNum > 0)
                    {
                        GlobalLogHelper.WriteGloablLog(globalLogEntity, NowGlobalLogState.运行中, "识别出人脸，人脸数为" + faceNum, null,
                             new GlobalLogParamModel("faceNum", faceNum));
                        for (var i = 0; i < faceNum && i < 100; i++)
                        {
                            // In the 64-bit layout the record starts with x, y, w, h, and
                            // confidence is the fifth 16-bit value, at record bytes 12 and 13.
                            var x = buffer[5 + 284 * i] * 256 + buffer[4 + 284 * i];
                            var y = buffer[7 + 284 * i] * 256 + buffer[6 + 284 * i];
                            var w = buffer[9 + 284 * i] * 256 + buffer[8 + 284 * i];
                            var h = buffer[11 + 284 * i] * 256 + buffer[10 + 284 * i];
                            var confidence = buffer[13 + i * 284] * 256 + buffer[12 + 284 * i];
                            if (confidence > thresold)
                            {
                                DetectFaceBackModel model = new DetectFaceBackModel()
                                {
                                    rect = new Rectangle(x, y, w, h),
                                    confindence = confidence
                                };
                                rects.Add(model);
                            }
                        }
                        faceNum = rects.Count;
                        GlobalLogHelper.WriteGloablLog(globalLogEntity, NowGlobalLogState.运行中,
                    "在识别度为" + thresold + "时，人脸数为" + faceNum, null,
                            new GlobalLogParamModel("faceNum", faceNum));
                    }
                    picFiles.Dispose();
                    arrayBytes = null;
                    Marshal.FreeHGlobal(imgData);
                }
                catch (Exception ex)
                {
                    GlobalLogHelper.WriteGloablLog(globalLogEntity, NowGlobalLogState.运行中, "人脸异常", ex,
                             new GlobalLogParamModel("Exception", ex));
                    faceNum = -1;
                }
                return faceNum;
            }
        }

        #endregion
        /// <summary>
        /// 自动调用合适的人脸检测方法
        /// </summary>
        public static int AutoFaceDetect(System.Drawing.Bitmap cameraFrame, string faceDetectType, out List<DetectFaceBackModel> detectData)
        {
            // Assigned first so the out list is never null, even when cameraFrame is null and -1
            // is returned with an empty list.
            detectData = new List<DetectFaceBackModel>();
            int faceCount = -1;
            if (cameraFrame != null)//如果图片不是空的就调用人脸检测
            {
                // The comparison ignores case, so "v2" also selects the ViewFaceCore path;
                // faceDetectType must not be null.
                if (faceDetectType.ToUpper() == "V2")
                    faceCount = FaceDetectV2(cameraFrame, out detectData, 60);
                else
                {
                    //判断是什么系统

                    if (Environment.Is64BitOperatingSystem && 8 == IntPtr.Size)
                    { //系统为64位
                        // Reached only when the OS is 64-bit and IntPtr is 8 bytes, that is, when
                        // the process itself is 64-bit. A 32-bit process on a 64-bit OS takes the
                        // x86 path, which loads the 32-bit DLL.
                        faceCount = FaceDetectx64(cameraFrame, out detectData, 60);
                    }
                    else
                    {  //系统为32位
                        faceCount = FaceDetectx86(cameraFrame, out detectData, 60);
                    }
                }
                // Only the native paths return -1, because FaceDetectV2 rethrows instead. The
                // failure is turned into a single marker entry with confidence 101 and rect
                // (1,1,1,1).
                if (faceCount == -1)
                {
                    detectData = new List<DetectFaceBackModel>();
                    detectData.Add(new DetectFaceBackModel()
                    {
                        confindence = 101,//异常人脸是101
                        rect = new Rectangle(1, 1, 1, 1)
                    });
                }
            }
            return faceCount;
        }

        #region 图片局部方法
        /// <summary>
        /// //获取图片的bgr
        /// </summary>
        /// <param name="image">图片数据流</param>
        /// <param name="width">图片宽</param>
        /// <param name="height">图片高</param>
        /// <param name="pitch">宽*3(rgb)</param>
        /// <returns></returns>
        private static byte[] getBGR(Bitmap image, out int width, out int height, out int pitch)
        {
            // LockBits converts to Format24bppRgb, which GDI+ stores in memory as 3 bytes per
            // pixel in B, G, R order. Rows are padded so the stride is a multiple of 4.
            BitmapData imgData = image.LockBits(new Rectangle(0, 0, image.Width, image.Height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);

            IntPtr ptr = imgData.Scan0;
            // The stride can be negative for bottom-up bitmaps, so its absolute value is used for
            // the byte count and the row step.
            int absLen = imgData.Height * Math.Abs(imgData.Stride);
            byte[] srcPixels = new byte[absLen];
            System.Runtime.InteropServices.Marshal.Copy(ptr, srcPixels, 0, absLen);
            width = imgData.Width;
            height = imgData.Height;
            pitch = Math.Abs(imgData.Stride);
            // For a width of 101 the stride is 304 but newpitch is 303, so each row copy below
            // drops the 1 padding byte.
            int newpitch = width * 3;
            byte[] pixels = new byte[newpitch * height];
            for (int i = 0; i < height; i++)
            {
                Array.Copy(srcPixels, i * pitch, pixels, i * newpitch, newpitch);
            }
            pitch = newpitch;
            // The bits are unlocked only after the copy, because the returned array is a managed
            // copy that no longer depends on the locked memory.
            image.UnlockBits(imgData);
            return pixels;
        }

        #endregion

        #region 调用人脸检测核心dll
        /// <summary>
        /// 使用人脸检测库检测人脸
        /// </summary>
        public static int FaceDetectV2(System.Drawing.Bitmap picFiles, out List<DetectFaceBackModel> rects, int thresold = 60)
        {
            var globalLogEntity = new WriteGloablLogParam("FaceDetectV2");
            GlobalLogHelper.WriteGloablLog(globalLogEntity, NowGlobalLogState.运行中, "开始计算人脸检测", null,
                 new GlobalLogParamModel[] { });
            lock (Lock)
            {
                var faceNum = 0;
                rects = new List<DetectFaceBackModel>();
                try
                {
                    var picPath = string.Empty;
                    // ToFaceImage converts the bitmap for ViewFaceCore; the converted image is
                    // disposed by the using block, while picFiles itself is left for the caller.
                    using (var image = picFiles.ToFaceImage())
                    {

                        using (FaceDetector fd = new FaceDetector())
                        {
                            var infos = fd.Detect(image);
                            if (infos != null)
                            {
                                // Here the return value is the raw detection count, while rects
                                // holds only faces above the threshold. For example, three
                                // detections with one above 60 return 3 and a single rect.
                                faceNum = infos.Length;
                                foreach (var v in infos)
                                {
                                    // Score is scaled to a percentage and floored, so 0.619
                                    // becomes 61 and passes the default 60, while 0.605 becomes 60
                                    // and fails.
                                    var confidenceInt = System.Convert.ToInt32(Math.Floor(v.Score * 100));//识别精度向下取整
                                    if (confidenceInt > thresold)
                                    {

                                        DetectFaceBackModel model = new DetectFaceBackModel()
                                        {
                                            rect = new Rectangle(v.Location.X, v.Location.Y, v.Location.Width, v.Location.Height),
                                            confindence = confidenceInt
                                        };
                                        rects.Add(model);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions propagate to the caller, so AutoFaceDetect's -1 marker never
                    // covers this path.
                    throw ex;

                }
                return faceNum;
            }
        }
        #endregion

        #region 识别
        /// <summary>
        /// 实名认证 识别,返回认证值
        /// </summary>
        /// <param name="picFiles">待识别图片</param>
        /// <param name="baseImgFloat">底照特征值</param>
        /// <param name="backModel">识别结果</param>
        public static void FaceExtractDetect(System.Drawing.Bitmap picFiles, float[] baseImgFloat, out FaceExtractBackModel backModel)
        {
            var globalLogEntity = new WriteGloablLogParam("FaceExtractDetect");
            GlobalLogHelper.WriteGloablLog(globalLogEntity, NowGlobalLogState.运行中, "开始计算人脸比对", null,
                 new GlobalLogParamModel[] { });
            lock (Lock)
            {
                backModel = new FaceExtractBackModel();
                try
                {
                    var picPath = string.Empty;
                    using (var image = picFiles.ToFaceImage())
                    {

                        using (FaceDetector fd = new FaceDetector())
                        {
                            var infos = fd.Detect(image);
                            // Quality checks and comparison run only when exactly one face is
                            // found; any other result only records the count.
                            if (infos != null && infos.Length == 1)
                            {
                                backModel.faceCount = 1;
                                var info = infos[0];
                                // This light landmark model supplies the points for the quality
                                // checks below.
                                FaceLandmarkConfig faceLandmarkConfig = new FaceLandmarkConfig()
                                {
                                    MarkType = MarkType.Light
                                };
                                using (FaceLandmarker marker = new FaceLandmarker(faceLandmarkConfig))
                                {
                                    using (FaceQuality detector = new FaceQuality())
                                    {
                                        // The same landmark points feed three quality checks:
                                        // pose, brightness and integrity. Each level is stored as
                                        // an upper-case enum name.
                                        var points = marker.Mark(image, infos[0]);
                                        QualityResult poseQuality = detector.Detect(image, infos[0], points, QualityType.PoseEx);
                                        backModel.poseResultLevel = poseQuality.Level.ToString().ToUpper();
                                        QualityResult richQuality = detector.Detect(image, infos[0], points, QualityType.Brightness);
                                        backModel.brightResultLevel = richQuality.Level.ToString().ToUpper();

                                        QualityResult integrityQuality = detector.Detect(image, infos[0], points, QualityType.Integrity);
                                        backModel.integrityResultLevel = integrityQuality.Level.ToString().ToUpper();
                                    }

                                    // Comparison happens only when reference features are
                                    // supplied, so isSuccessfulExt stays false when baseImgFloat
                                    // is null.
                                    if (baseImgFloat != null)
                                    {
                                        var points = marker.Mark(image, info);
                                        using (FaceRecognizer recognizer = new FaceRecognizer())
                                        {
                                            var floatArray = recognizer.Extract(image, points);
                                            // Compares the reference features from
                                            // GetBasePhotoExtract with the features just extracted
                                            // from this frame.
                                            var isSelf = recognizer.IsSelf(baseImgFloat, floatArray);
                                            backModel.isSelf = isSelf;
                                            backModel.isSuccessfulExt = true;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                backModel.faceCount = infos.Length;
                            }
                        }
                    }
                    // This is set whenever no exception occurred, including when zero or several
                    // faces were found, so callers must also check faceCount.
                    backModel.isSuccessful = true;
                }
                catch (Exception ex)
                {
                    throw ex;
                }

            }
        }

        #endregion

        #region 底照人物特征获取

        /// <summary>
        /// 获取底片特征值
        /// </summary>
        /// <param name="BasePhotoImg">底照图片</param>
        /// <param name="isHaveOneFace">是否只检测到一张人脸</param>
        /// <returns>底照特征值</returns>
        public static float[] GetBasePhotoExtract(Bitmap BasePhotoImg, out bool isHaveOneFace)
        {
            // Runs without taking Lock, unlike the other detection methods.
            float[] floatArray = null;
            isHaveOneFace = false;
            try
            {
                var image = BasePhotoImg.ToFaceImage();
                using (FaceDetector fd = new FaceDetector())
                {
                    var infos = fd.Detect(image);
                    // Features are taken only when exactly one face is found, so a photo with no
                    // face or several faces yields null.
                    if (infos != null && infos.Length == 1)
                    {
                        var info = infos[0];
                        // This marker uses the default configuration, unlike the light marker used
                        // for the quality checks in FaceExtractDetect.
                        using (FaceLandmarker marker = new FaceLandmarker())
                        {
                            var points = marker.Mark(image, info);
                            using (FaceRecognizer recognizer = new FaceRecognizer())
                            {
                                floatArray = recognizer.Extract(image, points);
                                isHaveOneFace = true;
                            }
                        }

                    }
                }
            }
            catch
            {
            }
            // Returns null with isHaveOneFace false both when the photo does not contain exactly
            // one face and when any exception was caught and ignored above.
            return floatArray;
        }
        #endregion
    }

    /// <summary>
    /// 宿主机检测人脸的核心dll，请勿修改
    /// </summary>
    public class DetectFaceResourceReference
    {
        /// <summary>
        /// 32位人脸检测
        /// </summary>
        /// <param name="result_buffer"></param>
        /// <param name="rgb_image_data"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="step"></param>
        /// <returns></returns>
        [DllImport("facedetectionx86.dll", EntryPoint = "?facedetect_cnn@@YAPAHPAE0HHH@Z", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr facedetect_cnn(IntPtr result_buffer, IntPtr rgb_image_data, int width, int height, int step);
        /// <summary>
        /// 64位人脸检测
        /// </summary>
        /// <param name="result_buffer"></param>
        /// <param name="rgb_image_data"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="step"></param>
        /// <returns></returns>
        [DllImport("facedetectionx64.dll", EntryPoint = "facedetect_cnn", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr facedetect_cnn64(IntPtr result_buffer, IntPtr rgb_image_data, int width, int height, int step);

    }
}
