/*
 * Wraps a Camera_NET CameraControl in a UserControl that implements IOTSCamera: it builds a
 * filtered list of capture devices, connects one at a chosen resolution, records frames to an mp4
 * file, takes photos and paints face rectangles over the preview. Playback goes through PlayVideo,
 * which needs localWList to be filled first (GetVideoList does that) and then connects the device,
 * starts the auto-replay timer and starts face detection. Face state is kept in the static
 * CameraData and CameraCheckFace, which the face-detection code also uses when it calls back into
 * the *Fun methods. The time_isrec timer polls CameraRecState to start or stop recording, and
 * time_autoRePlay reconnects the camera after repeated error states.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using JaltaVio.OTSClient.AppData;
using JaltaVio.OTSClient.Business.CameraPlayerCode;
using JaltaVio.OTSClient.Model.App.AppModel.CameraPlayer;
using DirectShowLib;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using JaltaVio.OTSClient.Utils;
using JaltaVio.OTSClient.Utils.Extend;
using JaltaVio.OTSClient.Utils.GlobalLog;
using JaltaVio.OTSClient.OTSControls.CameraPlayerCode;
using Camera_NET;
using System.Linq;
using System.Threading;
using JaltaVio.OTSClient.OTSControls.BrowserCode;
using JaltaVio.OTSClient.Model.App.AppModel;
using JaltaVio.OTSClient.Properties;
using System.IO;
using System.Threading.Tasks;

namespace JaltaVio.OTSClient.OTSControls
{
    public partial class control_OTSCameraPlayerV2 : UserControl,IOTSCamera
    {
        private object lockedObj = new object();
        //控制摄像头显示与隐藏
        public bool IsShow { get; set; } = false;
        //是否活体
        public bool IsLiveCheck { get; set; } = false;

        //全局对象
        private List<DsDevice> localWList = new List<DsDevice>();

        //定时器
        System.Timers.Timer timer = new System.Timers.Timer();
        //自动获取当前视频播放的索引
        public int SelectVideoIndex { get; set; } = 0;

        private Image liveCheckViewer;

        private Pen p = new Pen(Color.Yellow, 3f);

        /// <summary>
        /// Set to this control in the constructor, so IOTSCamera users get the hosting UserControl
        /// itself.
        /// </summary>
        public UserControl CameraControl { get;set;}

        private bool showImage = true;

        /// <summary>
        /// Polled by time_isrec through RecControl: setting 开始录像 starts recording on the next tick,
        /// and setting 结束录像 stops it and then raises FinishRec with the file path.
        /// </summary>
        public enumCameraRecState CameraRecState { get; set; } = enumCameraRecState.结束录像;

        public enumSoundRecState SoundRecState { get; set; } = enumSoundRecState.未开始;


        private Thread tVideoPlay;

        /// <summary>
        /// The face events are raised by the matching *Fun methods below, on whatever thread calls
        /// those methods.
        /// </summary>
        public event HaveManyFace HaveManyFaceData;

        public event HaveFace HaveFaceData;

        public event HaveNoFace HaveNoFaceData;

        public event NotMyselfCheck NotMyselfCheckData;

        public event TackPhoto FinishTackPhoto;

        /// <summary>
        /// Raised from RecControl with the temp mp4 path once recording has stopped.
        /// </summary>
        public event GetRecStr FinishRec;

        /// <summary>
        /// These properties hold no state of their own; they forward to the static CameraCheckFace,
        /// so every instance reads and writes the same face-detection settings.
        /// </summary>
        public bool IsFaceDetectRuning { get { return CameraCheckFace.IsFaceDetectRuning; } set { CameraCheckFace.IsFaceDetectRuning = value; } }

        public bool IsFaceDetect { get { return CameraCheckFace.IsFaceDetect; } set { CameraCheckFace.IsFaceDetect = value; } }

        public int EnhanceLevel { get { return CameraCheckFace.EnhanceLevel; } set { CameraCheckFace.EnhanceLevel = value; } }

        public int RefreshInterval
        {
            get { return CameraCheckFace.RefreshInterval; }
            set { CameraCheckFace.RefreshInterval = value; }
        }



        public DateTime? HaveNoFaceStartTime
        {
            get { return CameraCheckFace.HaveNoFaceStartTime; }
            set { CameraCheckFace.HaveNoFaceStartTime = value; }
        }

        public int HaveNoFaceCheckRefreshInterval
        {
            get { return CameraCheckFace.HaveNoFaceCheckRefreshInterval; }
            set { CameraCheckFace.HaveNoFaceCheckRefreshInterval = value; }
        }

        /// <summary>
        /// Forwards to the static CameraData.NowFaceData, the same data CreateCameralayer takes its
        /// rectangles from.
        /// </summary>
        public FaceData NowFaceData
        {
            get { return CameraData.NowFaceData; }
            set { CameraData.NowFaceData = value; }
        }

        /// <summary>
        /// Set only by TakePhoto, to the Base64 form of the thumbnail.
        /// </summary>
        public string TakePhotoBase64 { get; private set; }

        /// <summary>
        /// True from the moment StartRec opens the file until StopRec clears it; the loop in
        /// RealRec exits when it turns false.
        /// </summary>
        public bool RecIsRunning { get; private set; } = false;

        /// <summary>
        /// Set by ConnectVideo and cleared by CloseCamera; PlayVideo reconnects only when this is
        /// false or the index has changed.
        /// </summary>
        public bool VideoIsPlaying { get; private set; } = false;


        /// <summary>
        /// Draws the face rectangles in CreateCameralayer.
        /// </summary>
        private Pen pen = new Pen(Color.Yellow, 3f);

        public string SelectCameraPath { get; set; }

        public string CameraName { get; set; }

        /// <summary>
        /// Has the form DevicePath_Name, the same format GetCameraList produces, so RePlayVideo can
        /// check whether the device is still attached.
        /// </summary>
        public string CameraFulllName { get; set; }



        /// <summary>
        /// Device enumerator; UpdateDeviceList refreshes its Devices list before each scan.
        /// </summary>
        CameraChoice _CameraChoice = new CameraChoice();

        /// <summary>
        /// Remembered by ConnectVideo so RePlayVideo can reconnect the same device at the same
        /// resolution; null until the first connect.
        /// </summary>
        DsDevice lastUseCamera = null;

        Resolution lastSize = null;

        public control_OTSCameraPlayerV2()
        {
            InitializeComponent();
            //摄像头初始化为不可用,启用后才能运行
            cameraControl1.Enabled = false;
            // Fill makes the preview cover the whole control whatever its size; pictureBox1 was
            // added to Controls first, so it stays in front to show taken photos.
            cameraControl1.Dock = DockStyle.Fill;
            CameraControl = this;
        }


        private void time_isrec_Tick(object sender, EventArgs e)
        {
            RecControl();
        }

        /// <summary>
        /// Brings the actual recording in line with CameraRecState. With 开始录像 and nothing running,
        /// it starts recording at 25 fps; with 结束录像 while running, it stops and waits for the loop.
        /// When nothing is running, state is 结束录像 and tempVideo still holds a path, that path goes
        /// to FinishRec. Clearing tempVideo afterwards keeps the next tick from delivering the same
        /// path again.
        /// </summary>
        private void RecControl()
        {
            if(CameraRecState == enumCameraRecState.开始录像 && !RecIsRunning)
            {
                StartRec(25);
            }else if(CameraRecState == enumCameraRecState.结束录像 && RecIsRunning)
            {
                StopRec();
            }
            if(!RecIsRunning)
            {
                if (CameraRecState == enumCameraRecState.结束录像 && tempVideo != "")
                {
                    try
                    {
                        FinishRec(this, tempVideo);
                        tempVideo = "";
                    }
                    catch (Exception ex)
                    {
                        LogHelper.WriteErrorLog("GetRecFileStr", 9, ex);
                    }
                }
            }

        }

        private string tempVideo = "";

        private Task recTask;

        public void StartRec(int fps = 25)
        {
            var recWidth = this.Width;
            var recHeight = this.Height;
            if (!RecIsRunning)
            {
                // Files go under the application base directory, and the folder is created on
                // first use.
                var tempPath = AppDomain.CurrentDomain.BaseDirectory + "temp/video/";
                if (!Directory.Exists(tempPath))
                {
                    Directory.CreateDirectory(tempPath);
                }
                // A GUID name gives each recording a new file.
                tempVideo = tempPath + Guid.NewGuid().ToString() + ".mp4";

                // When the camera isn't created yet, RecIsRunning stays false, so the next tick
                // calls StartRec again while the state is still 开始录像.
                if (this.cameraControl1.CameraCreated)
                {
                    // The output file is opened at a fixed 640 by 480, whatever the control's
                    // size.
                    RecVideo.Open(tempVideo, 640, 480, false);
                    RecIsRunning = true;
                    RealRec();
                }
            }
        }

        /// <summary>
        /// Runs on a thread-pool task: it snapshots a frame, writes it and disposes it, then sleeps
        /// 40 ms. That gives at most 1000 / 40 = 25 frames a second, fewer when a snapshot takes
        /// time. The loop ends when StopRec clears RecIsRunning.
        /// </summary>
        private void RealRec()
        {
            recTask = Task.Run(() =>
            {
                while (RecIsRunning)
                {
                    using (var frame = this.cameraControl1.SnapshotSourceImage())
                    {
                        RecVideo.WriteVideoFrame(frame);
                    }
                    Thread.Sleep(40);
                }
            });
        }

        /// <summary>
        /// Clears the flag first so the loop ends, then waits so the last frame write has finished
        /// before returning; an exception from the task comes out of Wait and is logged.
        /// </summary>
        public void StopRec()
        {
            try
            {
                RecIsRunning = false;
                recTask?.Wait();
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrorLog("StopRec", 9, ex);
            }
        }


        /// <summary>
        /// Does nothing if no frame is available. Handlers get the Base64 string of the clean
        /// thumbnail, because the border is drawn only after the event is raised; the bordered
        /// image is then shown in pictureBox1.
        /// </summary>
        public void TakePhoto()
        {

            var bmp = GetCurrentVideoFrame();
            if (bmp == null)
                return;
            TakePhotoBase64 = ImageHelper.ImgToBase64String(bmp);
            FinishTackPhoto?.Invoke(this, TakePhotoBase64);
            Graphics g = Graphics.FromImage(bmp);
            Pen pen = new Pen(Color.FromArgb(0, 216, 255), 5);
            g.DrawRectangle(pen, new Rectangle(0, 0, bmp.Width, bmp.Height));
            pictureBox1.Image = bmp;
            pictureBox1.Show();
        }

        /// <summary>
        /// Clears the shown photo and hides the box; the camera preview keeps running.
        /// </summary>
        public void RemoveTakePhoto()
        {
            if (pictureBox1.Image != null)
                pictureBox1.Image = null;
            pictureBox1.Hide();
        }

        /// <summary>
        /// A full-size clone of the snapshot goes to TakePhotoData.nowTakePhoto, and a thumbnail at
        /// CameraPlayer.takePhotoSize is returned. When there is no frame, or the snapshot throws
        /// before a thumbnail is made, nowTakePhoto is set to null and null is returned.
        /// </summary>
        public Bitmap GetCurrentVideoFrame()
        {
            Bitmap currentBmp = null;
            try
            {
                var bmp = cameraControl1.SnapshotSourceImage();
                if (bmp != null)
                {
                    TakePhotoData.nowTakePhoto = bmp.Clone() as Bitmap;
                    currentBmp = ImageHelper.GetThumbnail(bmp, CameraPlayer.takePhotoSize.Width, CameraPlayer.takePhotoSize.Height, 60);
                    // The source snapshot is disposed once the clone and the thumbnail have been
                    // made from it.
                    bmp.Dispose();
                }
                else
                {
                    TakePhotoData.nowTakePhoto = currentBmp;
                }
            }
            catch (Exception)
            {
                TakePhotoData.nowTakePhoto = currentBmp;
            }
            return currentBmp;
        }

        /// <summary>
        /// 创建图层
        /// </summary>
        /// <returns></returns>
        private Bitmap CreateCameralayer()
        {
            // The overlay takes the camera's output video size so it lines up with the frame; it
            // returns null while that size isn't positive.
            int w = this.cameraControl1.OutputVideoSize.Width;
            int h = this.cameraControl1.OutputVideoSize.Height;

            if (w <= 0 || h <= 0)
            {
                return null;
            }

            Bitmap CameraLayerImg = new Bitmap(w, h, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            Graphics g = Graphics.FromImage(CameraLayerImg);

            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

            //以透明色填充背景
            g.Clear(this.cameraControl1.GDIColorKey);
            // Rectangles are drawn only when detection is on and the control is shown. FaceList is
            // copied and then cleared, so each detection result is drawn once, and a later overlay
            // without new faces has no boxes.
            if (IsFaceDetect)
            {
                Rectangle[] rectArr = null;
                if (IsShow)
                {
                    if (CameraData.NowFaceData.FaceCount > 0)
                    {
                        rectArr = CameraData.NowFaceData.FaceList.ToArray();
                        // NowFaceData is the same object as CameraData.NowFaceData, so this clears
                        // the list that was just copied.
                        NowFaceData.FaceList.Clear();
                    }
                }

                if (rectArr != null && rectArr.Length > 0)
                {
                    //矩形框
                    g.DrawRectangles(pen, rectArr.ToArray());
                }
            }
            // The live-check image is stretched over the whole frame and drawn after the
            // rectangles, so it lies on top of them.
            if(IsLiveCheck)
            {
                g.DrawImage(Resources.liveCheckViewer, new Rectangle(0, 0, w, h));
            }
            g.Dispose();
            return CameraLayerImg;
        }


        /// <summary>
        /// Raises the event, then posts the overlay rebuild through WebBrowserData.OTSMainThread so
        /// that cameraControl1 is touched there. An exception while building the overlay is
        /// ignored, and the old overlay stays.
        /// </summary>
        public void HaveFaceDataFun(FaceData fd)
        {
            HaveFaceData?.Invoke(this, fd);
            //给播放界面绘图层
            WebBrowserData.OTSMainThread.Post(_ =>
            {
                try
                {
                    cameraControl1.OverlayBitmap = CreateCameralayer();
                }
                catch (Exception)
                {
                }
            }, 1);
        }



        /// <summary>
        /// Only relays to subscribers; unlike HaveFaceDataFun, nothing is redrawn here.
        /// </summary>
        public void HaveManyFaceDataFun(FaceData fd)
        {
            HaveManyFaceData?.Invoke(this, fd);
        }


        public void HaveNoFaceDataFun(FaceData fd)
        {
            HaveNoFaceData?.Invoke(this, fd);
        }

        public void NotMyselfCheckDataFun(FaceData fd)
        {
            NotMyselfCheckData?.Invoke(this, fd);
        }

        /// <summary>
        /// 倒计时
        /// </summary>
        public void InitTimer()
        {
            // A 10-second System.Timers.Timer; when it elapses, the camera is closed once.
            timer.Enabled = true;
            timer.Interval = 10000;
            timer.Elapsed += Timer_Elapsed;
        }

        /// <summary>
        /// 时间到
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Elapsed runs on a thread-pool thread, so closing the camera is marshalled onto the
            // control's thread with BeginInvoke; the timer is then stopped and closed.
            this.BeginInvoke(new Action(() =>
            {
                cameraControl1.CloseCamera();
            }));
            timer.Enabled = false;
            timer.Close();
        }
        /// <summary>
        /// Shows the control and enables the camera view, and clears stale rectangles; it does not
        /// connect a device. IsShow lets CreateCameralayer draw faces again.
        /// </summary>
        public void ShowCamera() {
            this.Show();



            CameraData.NowFaceData.FaceList.Clear();
            cameraControl1.Enabled = true;
            IsShow = true;
        }

        private void VideoSourcePlayer1_NewFrame(object sender, ref Bitmap image)
        {
        }

        /// <summary>
        /// Full teardown: it hides the views, drops the face rectangles, stops detection and closes
        /// the device. Compare HideCamera, which only hides.
        /// </summary>
        public void CloseCamera() {
            this.Hide();
            pictureBox1.Hide();
            //关闭
            CameraData.NowFaceData.FaceList = new List<Rectangle>();
            DetectFaceProcessControl.DetectProcessSuicide();
            cameraControl1.CloseCamera();
            if (tVideoPlay != null)
            {
                tVideoPlay.Abort();
                CameraCheckFace.IsFaceDetectRuning = false;
            }

            cameraControl1.Enabled = false;
            // Clearing VideoIsPlaying makes the next PlayVideo reconnect even with the same index.
            VideoIsPlaying = false;
            IsShow = false;
        }

        /// <summary>
        /// Hides the control and clears the rectangles, but leaves the device, detection and
        /// VideoIsPlaying as they were.
        /// </summary>
        public void HideCamera()
        {
            this.Hide();
            pictureBox1.Hide();
            CameraData.NowFaceData.FaceList = new List<Rectangle>();
            IsShow = false;
        }

        private void CameraControl1_Paint(object sender, PaintEventArgs e)
        {
        }


        #region 摄像头操作

        /// <summary>
        /// 唯一码：  确定视频设备在windows系统中的一个对应路径和分配使用情况。
        /// 返回的每一项为 设备路径_设备名称
        /// </summary>
        /// <returns></returns>
        List<string> GetCameraList()
        {
            // Each entry is DevicePath_Name. If enumeration throws, the entries collected so far
            // are returned.
            var whiteNameList = new List<string>();

            try
            {
                _CameraChoice.UpdateDeviceList();

            for (int i = 0; i < _CameraChoice.Devices.Count; i++)
            {

                whiteNameList.Add($"{_CameraChoice.Devices[i].DevicePath}_{_CameraChoice.Devices[i].Name}");
            }
            }
            catch(Exception)
            {

            }

            return whiteNameList;
        }

        /// <summary>
        /// 给设备赋予摄像头的属性
        /// </summary>
        private void AddVideoList()
        {
            System.Console.WriteLine("run AddVideoList" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.ffff"));

            // Serializes rebuilds of localWList so a Clear and the following Adds don't
            // interleave.
            lock(localWList)
            {
                var glp = new WriteGloablLogParam("frm_FirstMain().control_OTSCameraPlayer");
       
                // Device-path prefixes passed to CameraCommon.CameraFilter as the white list; the
                // black list comes from the keys in CheckList.vosCameraList.
                var WhiteListConfig = new List<string>() { "USB#" , "DISPLAY#" , "PCI#" , "RDCAMERA_BUS#"};

                GlobalLogHelper.WriteGloablLog(glp, NowGlobalLogState.流程节点, "List<string> WhiteListConfig", null,
                   new GlobalLogParamModel("WhiteListConfig", WhiteListConfig));

                var BlackListConfig = AppData.CheckList.vosCameraList.Select(p =>p.vosCameraKey).ToList();

                GlobalLogHelper.WriteGloablLog(glp, NowGlobalLogState.流程节点, "List<string> BlackListConfig", null,
                   new GlobalLogParamModel("BlackListConfig", BlackListConfig));

                localWList.Clear();

                _CameraChoice.UpdateDeviceList();
                //设置过滤 主要包括： 摄像头ID /摄像头ID 和摄像头名称 / 麦克风ID
                string WhiteListAdd = $"{AppConfigData.schoolCode}_{LoginUserInfo.userName}";

                for (int i = 0; i < _CameraChoice.Devices.Count; i++)
                {
                    // The filter sees the device path, the name, the school code and the user name
                    // joined with underscores.
                    string videoStr  = $"{_CameraChoice.Devices[i].DevicePath}_{_CameraChoice.Devices[i].Name}_{WhiteListAdd}";

                    enumCameraType ctype = CameraCommon.CameraFilter(WhiteListConfig,BlackListConfig, videoStr);

                    GlobalLogHelper.WriteGloablLog(glp, NowGlobalLogState.流程节点, "ctype = CameraFilter", null,
                   new GlobalLogParamModel("ctype", ctype.ToString()), new GlobalLogParamModel("videoDevices[i].MonikerString", videoStr));

                    // Only devices of type G or W are kept. A device's position in this filtered
                    // list is the index used by GetVideoList and ConnectVideo.
                    if (ctype == enumCameraType.G || ctype == enumCameraType.W)
                    {
                        GlobalLogHelper.WriteGloablLog(glp, NowGlobalLogState.流程节点, "ctype == enumCarameType.G || ctype == enumCarameType.W", null,
                      new GlobalLogParamModel("ctype", ctype.ToString()));

                        localWList.Add(_CameraChoice.Devices[i]);
                    }
                }
            }
           

        }

        /// <summary>
        /// 获取 摄像头列表(过滤)
        /// </summary>
        /// <returns></returns>
        public List<VideoInfo> GetVideoList()
        {
            // The list is rebuilt only when it is empty, so a cached list stays as it is when
            // devices change. Example: with two kept devices and SelectVideoIndex 1, the result is
            // {0, 摄像头1, 0} and {1, 摄像头2, 1}.
            if (localWList.Count < 1)//如果列表为空，重新获取摄像头列表
            {
                AddVideoList();
            }
            List<VideoInfo> VideoList = new List<VideoInfo>();

            string defaultVideoName = "摄像头";
            for (int i = 0; i < localWList.Count; i++)
            {
                var visible = SelectVideoIndex == i ? 1 : 0;
                VideoList.Add(new VideoInfo() { Key = i, Value = $"{defaultVideoName}{i + 1}", IsSelected = visible });
            }

            return VideoList;
        }

        private bool ConnectVideo(WriteGloablLogParam glp, int selectedIndex)
        {

            GlobalLogHelper.WriteGloablLog(glp, NowGlobalLogState.流程节点, "localWList.Any()", null,
                       new GlobalLogParamModel("localWList", localWList));

            // selectedIndex must be within localWList; SelectVideoIndex is updated even when the
            // connect returns false.
            DsDevice useCarame = localWList[selectedIndex];

            var flag = ConnectVideo(glp, useCarame);

            SelectVideoIndex = selectedIndex;

            return flag;
        }

        /// <summary>
        /// 执行步骤：
        /// 1 关闭视频
        /// 2 记录当前摄像头路径/名称等
        /// 3 使用选定的摄像头
        /// </summary>
        private bool ConnectVideo(WriteGloablLogParam glp,DsDevice useCarame)
        {

            GlobalLogHelper.WriteGloablLog(glp, NowGlobalLogState.流程节点, "useCarame = localWList.FirstOrDefault()", null,
                new GlobalLogParamModel("useCarame.MonikerString", useCarame.DevicePath));

            // The current device is closed and the auto-replay timer stopped first, so the
            // CameraCreated check below normally passes.
            if (this.cameraControl1.CameraCreated)
                CloseVideo();

            CameraName = useCarame.Name;
            CameraFulllName = $"{useCarame.DevicePath}_{CameraName}";
            CheckList.PlayVideoCameraName = CameraFulllName;

            GlobalLogHelper.WriteGloablLog(glp, NowGlobalLogState.流程节点, "CheckList.playVideoCameraName", null,
              new GlobalLogParamModel("CheckList.playVideoCameraName", CheckList.PlayVideoCameraName));


            if (!this.cameraControl1.CameraCreated)
            {
                ResolutionList resList = null;
                Resolution defaultSize = null;

                resList = Camera.GetResolutionList(useCarame.Mon);

                if (resList.Any())
                {
                    GlobalLogHelper.WriteGloablLog(glp, NowGlobalLogState.流程节点, "if (videoSource.VideoCapabilities.Any())", null,
                      new GlobalLogParamModel("videoSource.VideoCapabilities", resList));

                    // An exact match to CameraPlayer.cameraSize is preferred. Otherwise it picks
                    // the narrowest mode whose width and height both differ from the target and
                    // whose height is larger. Example: with a 640x480 target and modes 320x240,
                    // 800x600 and 1280x720, it picks 800x600. If nothing matches, null is passed
                    // to SetCamera.
                    defaultSize = resList.Where(p => p.Width == CameraPlayer.cameraSize.Width && p.Height == CameraPlayer.cameraSize.Height)
                        .FirstOrDefault();

                    if (defaultSize == null)
                    {
                        defaultSize = resList.Where(p => p.Width != CameraPlayer.cameraSize.Width && p.Height != CameraPlayer.cameraSize.Height
                              && p.Height > CameraPlayer.cameraSize.Height)
                        .OrderBy(p => p.Width).FirstOrDefault();
                    }
                   
                }

                GlobalLogHelper.WriteGloablLog(glp, NowGlobalLogState.流程节点, "VideoCapabilities defaultSize = null;", null,
                    new GlobalLogParamModel("defaultSize", defaultSize));

                cameraControl1.Enabled = true;
                cameraControl1.SetCamera(useCarame.Mon, defaultSize);

                // The mixer is enabled after SetCamera, once the camera exists, for the
                // OverlayBitmap that HaveFaceDataFun sets.
                cameraControl1.MixerEnabled = true;

                lastSize = defaultSize;
                lastUseCamera = useCarame;

                VideoIsPlaying = true;
                // A fresh face list and IsFaceDetect set to true start the overlay from a clean
                // state for the new device.
                CameraData.NowFaceData.FaceList = new List<Rectangle>();
                IsFaceDetect = true;
                return true;
            }
            else
            {
                return false;
            }

        }

        /// <summary>
        /// Counts consecutive time_autoRePlay ticks that saw the Error state.
        /// </summary>
        int offlinecount = 0;

        /// <summary>
        /// Reconnects only if the saved CameraFulllName is still among the enumerated devices. It
        /// closes the device, waits one second, then reconnects the last device at the last size.
        /// Exceptions are swallowed, and offlinecount is not reset here.
        /// </summary>
        public void RePlayVideo()
        {
            try
            {
                var hasVideo = GetCameraList().Any(p => p.Equals(CameraFulllName));

                if (hasVideo)
                {
                    //如果有值得话，说明摄像头已经连接了，则直接设置为可用状态
                    WriteGloablLogParam glp = new WriteGloablLogParam("RePlayVideo()");

                    cameraControl1.CloseCamera();
                    System.Threading.Thread.Sleep(1000);
                    cameraControl1.SetCamera(lastUseCamera.Mon, lastSize);
                }
            }
            catch (Exception)
            {
            }
        }





        /// <summary>
        /// A null index means device 0, and since null never equals SelectVideoIndex it always
        /// reconnects. Example: with SelectVideoIndex 0 and video playing, PlayVideo(0) does
        /// nothing and returns false, while PlayVideo(null) reconnects device 0. With an empty
        /// localWList it returns false without scanning devices.
        /// </summary>
        public bool PlayVideo(int? selectedIndex)
        {
            WriteGloablLogParam glp = new WriteGloablLogParam("frm_FirstMain().control_OTSCameraPlayer");

            GlobalLogHelper.WriteGloablLog(glp, NowGlobalLogState.流程节点, "SetVisibleCore开始", null);

            var flag = false;
            try
            {
                CameraData.NowFaceData.FaceList = new List<Rectangle>();

                if (selectedIndex != SelectVideoIndex//是否播放的视频切换了
                    || !VideoIsPlaying//视频未播放
                    )
                {
                    GlobalLogHelper.WriteGloablLog(glp, NowGlobalLogState.流程节点, "if (!VideoIsPlaying)", null);

                    if (localWList.Any())
                    {
                        ShowCamera();

                        flag = ConnectVideo(glp, selectedIndex == null ? 0 : selectedIndex.Value);

                        //启用自动重播！
                        time_autoRePlay.Start();

                        //人脸检测 启用
                        if (!IsFaceDetectRuning)
                        {
                            // The detection process is started only when it is not already
                            // running.
                            CameraCheckFace.StartProcessCheckFace();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrorLog("PlayVideo", 7, ex);
                GlobalLogHelper.WriteGloablLog(glp, NowGlobalLogState.流程节点, "PlayVideo;", ex);

                flag = false;
            }
            return flag;
        }


        /// <summary>
        /// Stopping time_autoRePlay keeps the replay logic from reconnecting while devices are
        /// being switched; PlayVideo starts it again.
        /// </summary>
        private void CloseVideo()
        {
            cameraControl1.CloseCamera();
            time_autoRePlay.Stop();
        }


        #endregion

        /// <summary>
        /// The designer sets no Interval, so the WinForms default of 100 ms applies: the 11th Error
        /// tick in a row, about 1.1 s, calls RePlayVideo. It keeps calling RePlayVideo on every
        /// tick until a tick sees a state other than Error.
        /// </summary>
        private void time_autoRePlay_Tick(object sender, EventArgs e)
        {
            if (cameraControl1.IsRuning == CameraPlayState.Error)
            {
                offlinecount++;
            }
            else {
                offlinecount = 0;
            }
            if (offlinecount > 10) {
                RePlayVideo();
            }
        }
    }
}
