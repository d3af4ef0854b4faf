/*
 * Camera helpers: classifying camera names against allow/deny lists, building the camera player
 * control from session config, painting face boxes, and controlling an external face-detection
 * process. CameraData holds the shared player and the latest FaceData that PaintFace reads.
 * DetectFaceProcessControl shares state with the child process by serializing
 * AppConfigData.FaceDetectConfig as JSON into the memory-mapped file "OTS_FaceDetectConfig".
 * StrtDetectProcess writes that config before launching the executable chosen by
 * DetectProcessName, and the pause and suicide helpers rewrite the same object later.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using JaltaVio.OTSClient.AppData;
using JaltaVio.OTSClient.Model.App.AppModel.CameraPlayer;
using JaltaVio.OTSClient.Utils;
using JaltaVio.OTSClient.Utils.Extend;
using JaltaVio.OTSClient.Utils.Json;
using GlobalLog = JaltaVio.OTSClient.Utils.GlobalLog;
//control_OTSCameraPlayerV3 的源码不在，设置 "v3" 时用 V2
using control_OTSCameraPlayerV3 = JaltaVio.OTSClient.OTSControls.control_OTSCameraPlayerV2;

namespace JaltaVio.OTSClient.OTSControls.CameraPlayerCode
{
    /// <summary>
    ///     摄像头相关
    /// </summary>
    public class CameraCommon
    {
        /// <summary>
        /// Shared yellow 3-pixel pen that PaintFace uses for every face rectangle.
        /// </summary>
        private static readonly Pen pen = new Pen(Color.Yellow, 3);
        private static readonly Font drawFont = new Font("黑体", 15);
        private static readonly SolidBrush drawBrush = new SolidBrush(Color.Yellow);

        /// <summary>
        ///     有效摄像头过滤
        /// </summary>
        /// <param name="WhiteListConfig">白名单</param>
        /// <param name="BlackListConfig">黑名单</param>
        /// <param name="cameraName"></param>
        /// <returns></returns>
        public static enumCameraType CameraFilter(List<string> WhiteListConfig, List<string> BlackListConfig, string cameraName)
        {
            // Matching is case-insensitive substring search: a name matches a list if it contains
            // any entry, so whitelist ["hd"] matches "USB HD Camera". A null list matches nothing,
            // while an empty-string entry matches every name. Only-whitelist gives W, any
            // blacklist hit gives B, and no hit gives G.
            var resCameraType = enumCameraType.G;
            var _camname = cameraName.ToUpper();
            var isInWhiteListConfig = WhiteListConfig != null && WhiteListConfig.Any(p => _camname.Contains(p.ToUpper()));
            var isInBlackListConfig = BlackListConfig != null && BlackListConfig.Any(p => _camname.Contains(p.ToUpper()));
            if (isInWhiteListConfig && !isInBlackListConfig)
            {
                resCameraType = enumCameraType.W;
            }
            else if (!isInWhiteListConfig && isInBlackListConfig)
            {
                resCameraType = enumCameraType.B;
            }
            else if (isInWhiteListConfig && isInBlackListConfig)
            {
                resCameraType = enumCameraType.B;
            }
            else
            {
                resCameraType = enumCameraType.G;
            }
            return resCameraType;
        }

        /// <summary>
        ///     根据配置创建摄像头版本
        /// </summary>
        /// <returns></returns>
        public static IOTSCamera CreateCamera()
        {
            // Reads "useCameraVersion", defaulting to "v1". Any unrecognised value also falls back
            // to the v1 player.
            var v3 = SessionConfigInfoData.Get("useCameraVersion", "v1");
            IOTSCamera res = null;
            if (v3 == "v1")
            {
                res = new control_OTSCameraPlayer();
            }
            else if (v3 == "v2")
            {
                res = new control_OTSCameraPlayerV2();
            }
            else if (v3 == "v3")
            {
                res = new control_OTSCameraPlayerV3();
            }
            else
            {
                res = new control_OTSCameraPlayer();
            }
            LogHelper.WriteInfoLog("use Camera Version {0}".StrFormat(v3));
            // The same defaults, position and size are applied through IOTSCamera whatever version
            // was built.
            res.CameraControl.BackColor = SystemColors.ControlText;
            res.CameraRecState = enumCameraRecState.结束录像;
            res.EnhanceLevel = 2;
            res.HaveNoFaceCheckRefreshInterval = 5;
            res.HaveNoFaceStartTime = null;
            res.IsFaceDetect = false;
            res.IsLiveCheck = false;
            res.CameraControl.Location = new Point(268, 81);
            res.CameraControl.Name = "control_OTSCameraPlayer";
            res.RefreshInterval = 1000;
            res.SelectVideoIndex = 0;
            res.CameraControl.Size = new Size(327, 238);
            res.CameraControl.TabIndex = 5;
            return res;
        }

        //人脸框画在前端上---------------
        public static void PaintFace(bool IsFaceDetect, bool IsShow,bool IsLiveCheck, int width, int height, PaintEventArgs e)
        {
            // Rectangles are drawn only when IsFaceDetect and IsShow are both true and the shared
            // NowFaceData reports faces. The live-check image is stretched over width×height. Any
            // exception is swallowed so painting errors never leave the handler.
            try
            {
                if (IsFaceDetect)
                {
                    Rectangle[] frectangle = null;
                    if (IsShow && CameraData.NowFaceData.FaceCount > 0)
                    {
                        // Takes an array snapshot of the face list before drawing.
                        frectangle = CameraData.NowFaceData.FaceList.ToArray();
                    }
                    if (frectangle != null && frectangle.Length > 0)
                        e.Graphics.DrawRectangles(pen, frectangle.ToArray());
                }
                if(IsLiveCheck)
                    e.Graphics.DrawImage(Properties.Resources.liveCheckViewer, new Rectangle(0, 0, width, height));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Converts the font's point size to pixels at the given dpi. For example, 15 pt at 96 dpi
        /// gives 96 × 15 / 72 = 20, and at 144 dpi gives 30.
        /// </summary>
        private static GraphicsPath GetStringPath(string s, float dpi,
            RectangleF rect, Font font, StringFormat format)
        {
            //将画图的路径记录下来  
            var p = new GraphicsPath();
            //你的dpi是多少，如果为96那么就可以不算  
            var fontSize = dpi * font.SizeInPoints / 72;
            // AddString takes the style as an int, hence the cast.
            p.AddString(s, font.FontFamily, (int) font.Style, fontSize, rect, format);
            return p;
        }
    }

    /// <summary>
    ///     控制器
    /// </summary>
    public class CameraData
    {
        /// <summary>
        ///     视频控制器
        /// </summary>
        public static IOTSCamera OTSCameraPlayer { get; set; }

        /// <summary>
        ///     当前人脸信息
        /// </summary>
        public static FaceData NowFaceData { get; set; } = new FaceData();
    }

    /// <summary>
    /// 人脸检测进程辅助类
    /// </summary>
    public class DetectFaceProcessControl
    {
        /// <summary>
        /// 结束检测进程
        /// </summary>
        public static void DetectProcessSuicide()
        {
            // The whole config object is serialized, so the current pause and interval values are
            // rewritten along with the flag.
            AppConfigData.FaceDetectConfig.suicide = true;
            MemoryMappedFilesHelper.WriteMemoryFiles("OTS_FaceDetectConfig",
                AppConfigData.FaceDetectConfig.ToJson());
        }

        /// <summary>
        /// 暂端进程
        /// </summary>
        /// <param name="isPause"></param>
        public static void DetectProcessStartPause(bool isPause)
        {
            // Uses the same shared-memory write as DetectProcessSuicide, so the latest config
            // always replaces the earlier one.
            AppConfigData.FaceDetectConfig.pause = isPause;
            MemoryMappedFilesHelper.WriteMemoryFiles("OTS_FaceDetectConfig",
                AppConfigData.FaceDetectConfig.ToJson());
        }

        /// <summary>
        /// 检测进程名称
        /// </summary>
        public static void DetectProcessName(out string fdname, out string fileFullName, out string folderPath)
        {
            // "v2" selects the AnyCPU executable in the working directory. Otherwise the x64 build
            // under OTSClientx64 is used, replaced by the x86 build under OTSClientx86 on a 32-bit
            // OS. fdname has no ".exe" because Process.GetProcessesByName expects the bare name.
            string faceDetectVersion = SessionConfigInfoData.Get("faceDetectType", "v1");
            if (faceDetectVersion == "v2")
            {
                fdname = "JaltaVio.OTSClient.FDAnyCpu";
                fileFullName = "JaltaVio.OTSClient.FDAnyCpu.exe";
                folderPath = "";
            }
            else
            {
                fdname = "JaltaVio.OTSClient.FDx64";
                folderPath = "OTSClientx64";
                fileFullName = JaltaVio.OIM.SDK.Client.Utils.Extend.Ext.StrFormat("{0}\\{1}.exe", folderPath, fdname);
                if (!Environment.Is64BitOperatingSystem)
                {
                    fdname = "JaltaVio.OTSClient.FDx86";
                    folderPath = "OTSClientx86";
                    fileFullName = JaltaVio.OIM.SDK.Client.Utils.Extend.Ext.StrFormat("{0}\\{1}.exe", folderPath, fdname);
                }
            }
        }

        /// <summary>
        /// 关闭所有名称人脸检测进程
        /// </summary>
        public static void KillAllDetectProcess()
        {
            try
            {
                string name, fileName;
                var fdPath = "";
                DetectProcessName(out name, out fileName, out fdPath);
                // Kills every process with that name. Any exception, for example one already
                // exiting, ends the loop and is ignored.
                Process[] processes = Process.GetProcessesByName(name);
                if (processes != null && processes.Count() > 0)
                {
                    foreach (var p in processes)
                    {
                        p.Kill();
                    }
                } 
            }
            catch
            {

            }

        }

        /// <summary>
        /// 启动检测进程
        /// </summary>
        public static void StrtDetectProcess()
        {
            var gDetectProcess = new GlobalLog.WriteGloablLogParam(
                        "StrtDetectProcess().DetectFaceProcessControl");
            gDetectProcess.WriteGloablLog(GlobalLog.NowGlobalLogState.start, "StrtDetectProcess人脸检测启动识别");
            // The config is reset and written before the launch: pause and suicide are cleared,
            // the interval comes from RealTimeCheckFace.frameRate, and this app's pId is recorded.
            AppConfigData.FaceDetectConfig.suicide = false;
            AppConfigData.FaceDetectConfig.pause = false;
            AppConfigData.FaceDetectConfig.detectInterval = RealTimeCheckFace.frameRate;
            AppConfigData.FaceDetectConfig.masterPId = AppConfigData.pId;
            MemoryMappedFilesHelper.WriteMemoryFiles("OTS_FaceDetectConfig",
                AppConfigData.FaceDetectConfig.ToJson());
            string name, fileName;
            var fdPath = "";
            DetectProcessName(out name, out fileName, out fdPath);
            // If a process with that name already exists, none is started and it only receives the
            // refreshed config. A failed lookup is treated as "not running".
            var haveProcess = false;
            //判断是否启动
            try
            {
                Process[] processes = Process.GetProcessesByName(name);
                if (processes != null && processes.Count() > 0)
                    haveProcess = true;
            }
            catch
            {

            }
            if (!haveProcess)
            {
                try
                {
                    var v4 = SessionConfigInfoData.Get("faceDetectType", "v1");
                    // faceDetectType is passed as JSON encoded in Base64, so the JSON's quotes and
                    // spaces stay one command-line argument.
                    var tempArgument = new Model.Api.OTSService.ProcessArguments();
                    tempArgument.faceDetectType = v4;
                    string json = tempArgument.ToJson();
                    string v2 = json.StrToBase64();
                    gDetectProcess.WriteGloablLog(GlobalLog.NowGlobalLogState.end, "启动子进程" + name);
                    var proceee = new Process();
                    proceee.StartInfo.FileName = fileName;
                    // With UseShellExecute false the executable is started directly, not through
                    // the shell.
                    proceee.StartInfo.UseShellExecute = false;
                    proceee.StartInfo.Arguments = v2;
                    proceee.Start();
                }
                catch (Exception ex)
                {
                    gDetectProcess.WriteGloablLog(GlobalLog.NowGlobalLogState.end, "启动子进程失败：" + name, ex);
                }
            }
        }
    }
}
