/*
 * Records a clip by buffering clones of camera frames in memory. On Close it picks frames to reach
 * at least 25 fps, writes them as numbered JPEGs into a per-recording temporary folder, and runs
 * ffmpeg.exe to encode them into the target MP4. Open must run before WriteVideoFrame or Close,
 * since it creates the frame list and the folder. frameRate is set by getFrameList during Close
 * and read by ImageGetVideo as the input rate. All of this state is static and shared.
 */
using JaltaVio.OTSClient.AppData;
using JaltaVio.OTSClient.Utils;
using JaltaVio.OTSClient.Utils.Extend;
using JaltaVio.OTSClient.Utils.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace JaltaVio.OTSClient.Business.CameraPlayerCode
{
    /// <summary>
    /// 录制视频
    /// 录制视频转码
    /// </summary>
    public static class RecVideo
    {
        /// <summary>
        /// 当前文件夹
        /// </summary>
        public static string OpenImagesPath { get; private set; }

        /// <summary>
        /// 当前视频名称
        /// </summary>
        public static string OpenMp4Path { get; private set; }

        /// <summary>
        /// 录制状态，
        /// </summary>
        public static bool IsOpen { get; private set; }

        /// <summary>
        /// 视频帧率
        /// </summary>
        public static int frameRate { get; private set; }

        /// <summary>
        /// 当前帧数
        /// </summary>
        private static long frameCount = 0;

        /// <summary>
        /// 开始时间
        /// </summary>
        public static DateTime startTime { get; private set; }

        /// <summary>
        /// 结束时间
        /// </summary>
        public static DateTime endTime { get; private set; }

        /// <summary>
        /// 临时存储
        /// </summary>
        public static List<Bitmap> tempImage { get; private set; }

        /// <summary>
        /// 打开文件
        /// </summary>
        /// <param name="fileName">文件名称</param>
        /// <param name="width">宽</param>
        /// <param name="height">高</param>
        /// <param name="usec">是否使用C盘</param>
        public static void Open(string fileName, int width, int height, bool usec = false)
        {
            try
            {
                //获取录制时间
                startTime = DateTime.Now;
                // A fresh list per recording; frames from an earlier recording are not carried
                // over.
                tempImage = new List<Bitmap>();
                IsOpen = true;
                OpenMp4Path = fileName;
                // Relative to the current working directory.
                string tempDiskPath = "temp/Images/";
                if (usec)
                {
                    tempDiskPath = "c:/Jaltavio/temp/Images/";
                }
                //程序目录防止程序目录不让创建目录 用C盘目录
                string logPath = tempDiskPath;
                if (!Directory.Exists(logPath))
                {
                    Directory.CreateDirectory(logPath);
                }
                // A new GUID subfolder keeps each recording's JPEGs apart.
                OpenImagesPath = "{0}{1}/".StrFormat(logPath, Guid.NewGuid().ToString());
                if (!Directory.Exists(OpenImagesPath))
                {
                    Directory.CreateDirectory(OpenImagesPath);
                }
                frameCount = 0;
            }
            catch
            {
                // Any failure retries once under the C: path; usec being true stops further
                // retries.
                if (!usec)
                {
                    Open(fileName, width, height, true);
                }
            }
        }

        /// <summary>
        /// 对该图片 添加时间戳 并
        /// 写入视频
        /// </summary>
        /// <param name="frame">bitmap 图片</param>
        public unsafe static void WriteVideoFrame(Bitmap frame)
        {
            if (frame != null)
            {
                // A clone is kept so the caller may reuse or dispose its own bitmap; Close
                // disposes the clones.
                tempImage.Add(frame.Clone() as System.Drawing.Bitmap);
            }
        }

        /// <summary>
        /// 获取什么时候取帧
        /// </summary>
        /// <param name="time">时长</param>
        /// <returns></returns>
        public static List<int> getFrameList(int _baseFrameRate, int _realFrameRateCount, int time)
        {
            // Returns sorted indices into the buffered frames, one per output frame. If the real
            // average rate reaches the base rate, every frame is used once and frameRate becomes
            // that average: base 25 with 300 frames over 10 s gives 30 and indices 0..299.
            // Otherwise frames repeat to fill base * time entries and frameRate becomes the base.
            // Any non-positive argument gives an empty list.
            List<int> returnList = new List<int>();
            if (_baseFrameRate > 0 && _realFrameRateCount > 0 && time > 0)
            {
                int baseFrameRate = _baseFrameRate;//基础帧率
                int frameCount = baseFrameRate * time;//要采集的帧数
                // Integer division: 249 frames over 10 s gives 24, which falls below 25.
                int avgFrameRate = _realFrameRateCount / time;//实际采集帧率
                int realFrameRateCount = _realFrameRateCount;//实际采集帧
                if (avgFrameRate >= baseFrameRate)//采集的帧数符合 正常
                {
                    frameRate = avgFrameRate;
                    for (int i = 0; i < realFrameRateCount; i++)
                    {
                        returnList.Add(i);
                    }
                }
                else//采集的帧数符合 低于 基础帧率
                {
                    frameRate = baseFrameRate;
                    //获取余数
                    int f_Mod = frameCount % realFrameRateCount;
                    //获取全帧率总和
                    int f_All = frameCount / realFrameRateCount;
                    //缺少帧总和占
                    double f_AllMod = 0;
                    // Worked case: base 25, 100 frames, 10 s gives frameCount 250, f_Mod 50, f_All
                    // 2 and f_AllMod (250 - 50) / 50 = 4; the loop below first adds each index
                    // twice, 200 entries.
                    if (f_Mod >= 1)
                    {
                        f_AllMod = ((frameCount - f_Mod) / (f_Mod * 1.0d));


                    }
                    for (int i = 0; i < realFrameRateCount; i++)
                    {
                        for (int j = 0; j < f_All; j++)
                        {
                            returnList.Add(i);
                        }
                    }
                    if (f_Mod >= 1)
                    {
                        // The remaining 50 copy returnList[4k + 1] for k = 0..49, i.e. indices 0,
                        // 2, ..., 98, making 250 entries.
                        for (double i = 0; i < f_Mod; i++)
                        {

                            var fm = (int)(i * f_AllMod);
                            returnList.Add(returnList[fm + 1]);

                        }
                    }
                }
            }
            // Sorting places each duplicate beside its original so playback keeps order.
            return returnList.OrderBy(p => p).ToList();
        }
        /// <summary>
        /// 关闭文件
        /// </summary>
        public static void Close()
        {

            endTime = DateTime.Now;
            var num = tempImage.Count;
            var time = (endTime - startTime).TotalSeconds.ToInt();
            // Duration is whole seconds via ToInt; zero is replaced by 7 seconds.
            if (time == 0) { time = 7; }
            var l = getFrameList(25, num, time);

            bool ff = false;
            // When frames will repeat, all buffered frames are resized once in place, so a frame
            // used several times is not resized per use; otherwise each is resized as it is saved.
            if (num < l.Count)
            {
                ff = true;
                for (int i = 0; i < tempImage.Count; i++)
                {
                    tempImage[i] = FormatSize(tempImage[i]);
                }
            }
            for (int i = 0; i < l.Count; i++)
            {
                var frame = tempImage[l[i]];
                if (!ff)
                {
                    frame = FormatSize(frame);
                }
                // Named 0.jpg, 1.jpg, ... by output position, matching ffmpeg's %d input pattern.
                frame.Save("{0}{1}.jpg".StrFormat(OpenImagesPath, i), ImageFormat.Jpeg);
            }

            // Every buffered clone is disposed before encoding; ffmpeg reads only the JPEGs on
            // disk.
            foreach (var item in tempImage)
            {
                item.Dispose();
            }
            frameCount = 0; ;
            // Blocks until ffmpeg exits.
            ImageGetVideo();//mp4
            tempImage.Clear();
            IsOpen = false;
        }

        /// <summary>
        /// 格式化图片
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        private static Bitmap FormatSize(Bitmap src)
        {
            // Brings the frame to the configured videoSize through ImageHelper.LockSizeMiddleCut;
            // callers must keep the returned bitmap.
            src = ImageHelper.LockSizeMiddleCut(src,
                AppData.CameraPlayer.videoSize.Width,
                AppData.CameraPlayer.videoSize.Height);
            return src;
        }
        /// <summary>
        /// 将录制产生的垃圾时时清理掉
        /// </summary>
        public static void ClearFile()
        {
            // The MP4 goes first; if deleting it throws, the image folder stays and the error is
            // logged.
            try
            {
                //删除垃圾
                System.IO.File.Delete(OpenMp4Path);
                System.IO.Directory.Delete(OpenImagesPath, true);
            }
            catch (Exception e)
            {
                LogHelper.WriteErrorLog("ClearFile()", 8, e);
            }

        }

        /// <summary>
        /// 将照片转化成视频
        /// </summary>
        private static void ImageGetVideo()
        {
            //ffmpeg.exe 得到ffmpeges
            var ex = "{0}ffmpeg.exe".StrFormat(AppDomain.CurrentDomain.BaseDirectory);

            try
            {
                // ffmpeg.exe is taken from the application base directory and runs with a hidden
                // window.
                ProcessStartInfo ffmpeginfo = new ProcessStartInfo(ex);
                ffmpeginfo.WindowStyle = ProcessWindowStyle.Hidden;
                string videoSize = "{0}*{1}".StrFormat(AppData.CameraPlayer.videoSize.Width, AppData.CameraPlayer.videoSize.Height);
                // Session setting app_videoFFmpegCommand, default v2, picks the arguments,
                // compared case-insensitively. V2 sets 1048576 bit/s, yuv420p, 25 fps output and
                // width 320 with height keeping aspect, rounded to a multiple of 16.
                string ffv = AppData.SessionConfigInfoData.Get<string>("app_videoFFmpegCommand", "v2");
                if (ffv.ToUpper() == "V1")
                {
                    // -r before -i sets the image input rate to frameRate; paths get backslashes
                    // and quotes are stripped from the output path.
                    ffmpeginfo.Arguments = StringHelper.StrToUTF8(" -r {2} -f image2 -i \"{0}%d.jpg\" -s {1} -vcodec libx264 \"{3}\"".StrFormat(
                   OpenImagesPath.Replace("/", "\\"), videoSize,
                   frameRate,
                  OpenMp4Path.Replace("/", "\\").Replace("\"", string.Empty)));
                }
                else if (ffv.ToUpper() == "V2")
                {
                    ffmpeginfo.Arguments = StringHelper.StrToUTF8("-r {2} -f image2 -i \"{0}%d.jpg\" -b:v 1048576 -vf format=pix_fmts=yuv420p,fps=25,scale=320:-16 \"{3}\""
                   .StrFormat(OpenImagesPath.Replace("/", "\\"), videoSize, frameRate,
                  OpenMp4Path.Replace("/", "\\").Replace("\"", string.Empty)));
                }
                var pp = Process.Start(ffmpeginfo);
                pp.WaitForExit();
                pp.Close();
            }
            catch (Exception e)
            {
                // Rethrown, so Close stops before clearing the list and resetting IsOpen.
                throw e;
            }

        }
    }
}
