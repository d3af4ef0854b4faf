/*
 * Checks the computer's DirectShow video input devices before and during an exam, records the
 * outcome on check items held in CheckList, and drives one shared video player for the chosen
 * camera. IsExitVirtualCamera and RunningIsExitVirtualCamera both build a 'moniker_name' key for
 * each device. They count the devices whose moniker contains one of four bus prefixes, or that
 * match no key in CheckList.vosCameraList. The running check also re-enumerates devices and flags
 * a lost camera when the key stored by FirstPlayVideo is gone. FirstPlayVideo starts the static
 * player, TakePhoto and CloseCamera stop it, and GetCurrentVideoFrame reads from it, so frames
 * come only after FirstPlayVideo and the player is unusable once CloseCamera has run.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using JaltaVio.OTSClient.Utils;
using JaltaVio.OTSClient.Utils.Extend;
using JaltaVio.OTSClient.Utils.GlobalLog;
using JaltaVio.OTSClient.Model.App.AppModel;
using JaltaVio.OIM.SDK.Client;
using JaltaVio.OTSClient.Facade;
using AForge.Video.DirectShow;
using JaltaVio.OTSClient.AppData;
using AForge.Video;
using AForge.Controls;
using JaltaVio.OTSClient.Model;

namespace JaltaVio.OTSClient.Business.RunTime
{
    /// <summary>
    /// The device collection, capture device and player are static and shared by all instances. The
    /// name lists and the lost-camera entity belong to each instance.
    /// </summary>
    public class RunTimeVirtualCamera : IRunTime
    {
        /// <summary>
        /// Enumerated once when the type is first used. IsExitVirtualCamera and FirstPlayVideo read
        /// this snapshot, and only RunningIsExitVirtualCamera replaces it, so a device plugged in
        /// later is seen only after a running check.
        /// </summary>
        public static FilterInfoCollection videoDevices = new FilterInfoCollection(FilterCategory.VideoInputDevice);
        /// <summary>
        /// Set by FirstPlayVideo to the device it chose and never cleared in this class, so a later
        /// FirstPlayVideo that matches nothing still finds the earlier device here.
        /// </summary>
        public static VideoCaptureDevice cam = null;

        /// <summary>
        /// A single player shared by all instances. After CloseCamera sets it to null,
        /// FirstPlayVideo fails inside its catch and GetCurrentVideoFrame throws.
        /// </summary>
        public static VideoSourcePlayer vsp = new VideoSourcePlayer();
        /// <summary>
        /// Holds the 'moniker_name' keys of the current enumeration. Each check clears and refills
        /// it, and the lost-camera tests look up stored keys in it.
        /// </summary>
        public List<string> virCamList = new List<string>();
        /// <summary>
        /// Distinct friendly names of every device this instance has seen. It is never cleared
        /// here, so an unplugged device keeps its name in the list copied to CheckList.CameraList.
        /// </summary>
        public List<string> camNameList = new List<string>();
        public string TakePhotoBase64 { get; private set; }
        public int selectedDeviceIndex;//处理摄像头的偏移量
        public int subcount;//一次是否减去偏移量
        public delegate void RestartCameraHandler();
        /// <summary>
        /// Raised asynchronously by RunningIsExitVirtualCamera when a camera flagged as lost
        /// (errorType 4) is found again.
        /// </summary>
        public event RestartCameraHandler RestartCamera;

        #region CheckComputerEntity对象
        /// <summary>
        /// One reusable 'checkLostCamera' entry. The running check mutates it, adds it to
        /// CheckList.checkItems at most once, and removes it by reference when the camera returns.
        /// </summary>
        private CheckComputerEntity cce = new CheckComputerEntity();//checkLostCamera
        #endregion
        /// <summary>
        /// 运行中存放的摄像头
        /// </summary>
        public List<string> runningCameraFullName = new List<string>();//摄像头集合
        /// <summary>
        /// 考试开始前检测是否存在虚拟摄像头
        /// </summary>
        /// <returns></returns>
        public bool IsExitVirtualCamera()
        {
            WriteGloablLogParam param = new WriteGloablLogParam("RunTimeRemoteDesktop.IsExitVirtualCamera()");
            GlobalLogHelper.WriteGloablLog(param, NowGlobalLogState.业务层方法开始执行, "IsExitVirtualCamera开始加载");

            // Requires CheckList.checkItems to hold an item named checkVirtualCamera that is a
            // CheckComputerEntity. If there is none, ccs is null and the next line throws; if it
            // has another type, the cast throws.
            CheckComputerEntity ccs = (CheckComputerEntity)CheckList.checkItems.FirstOrDefault(p => p.checkName == "checkVirtualCamera");
            ccs.UserName = ComputerInfo.MachineInfo.GetUserName();//获取当前登录系统的userName
            ccs.OccerTime = AppConfigData.globalDateTime.ToString();
            ccs.CheckState = EnumCheckState.OnChekc;
            // Only virCamList is reset here. videoDevices is still the snapshot from type
            // initialization or from the last running check.
            virCamList.Clear();
            // With no devices the check fails with errorType 1 and returns false, leaving
            // CameraList and UsbCameraCount untouched.
            if (videoDevices.Count == 0)
            {
                ccs.Reason = "计算机中不存在摄像头设备";
                ccs.errorType = 1;
                ccs.CheckState = EnumCheckState.虚拟摄像头APP;
                GlobalLogHelper.WriteGloablLog(param, NowGlobalLogState.业务层方法执行过程中, "IsExitVirtualCamera检测不存在摄像头设备", null, new GlobalLogParamModel("videoDevices", videoDevices));

                return false;
            }
            GlobalLogHelper.WriteGloablLog(param, NowGlobalLogState.业务层方法执行过程中, " videoDevices.Count摄像头个数", null, new GlobalLogParamModel(" videoDevices.Count", videoDevices.Count));
            for (int i = 0; i < videoDevices.Count; i++)
            {
                String cname = Ext.StrFormat("{0}_{1}", videoDevices[i].MonikerString, videoDevices[i].Name);
                virCamList.Add(cname);
                // uploadCameraInfoList is appended to and not cleared here, so each call adds
                // every key again.
                CheckList.uploadCameraInfoList.Add(cname);//获取检测项中摄像头的Name进行上报
                if (!camNameList.Contains(videoDevices[i].Name))
                {
                    camNameList.Add(videoDevices[i].Name);//将考试计算机中存在的camera名称赋值到list中  camName
                }
                GlobalLogHelper.WriteGloablLog(param, NowGlobalLogState.业务层方法执行过程中, "IsExitVirtualCamera循环videoDevices", null, new GlobalLogParamModel("cname", cname), new GlobalLogParamModel("camNameList", camNameList));
            }
            int iswhether = 0;
            int isusb = 0;//用来排除虚拟摄像头，判断后自己摄像头的个数
            // CameraList is replaced with the accumulated distinct names, not only the devices
            // found in this call.
            CheckList.CameraList.Clear();
            CheckList.CameraList.AddRange(camNameList);
            // Classification example: a key containing 'USB#' counts at once. A key without any of
            // the four prefixes is tested against every vosCameraKey, ignoring case, and counts
            // only if no key is a substring of it. So a software device matching one key adds 0,
            // and an unknown software device adds 1.
            foreach (var cin in virCamList)
            {
                if (!cin.ToString().ToUpper().Contains("USB#") && !cin.ToString().ToUpper().Contains("DISPLAY#") && !cin.ToString().ToUpper().Contains("PCI#") && !cin.ToString().ToUpper().Contains("RDCAMERA_BUS#"))
                {
                    for (int i = 0; i < CheckList.vosCameraList.Count; i++)
                    {
                        if (cin.ToString().ToUpper().Contains(CheckList.vosCameraList[i].vosCameraKey.ToUpper()))
                        {
                            GlobalLogHelper.WriteGloablLog(param, NowGlobalLogState.业务层方法执行过程中, "cin.ToString().ToUpper()", null, new GlobalLogParamModel("cin.ToString().ToUpper()", cin.ToString().ToUpper()));
                            iswhether++;
                        }
                    }
                    if (iswhether == 0)
                    {
                        isusb++;
                        GlobalLogHelper.WriteGloablLog(param, NowGlobalLogState.业务层方法执行过程中, "nousb == 0", null, new GlobalLogParamModel("nousb == 0", iswhether));
                    }
                    // Reset per device, so matches on one device do not suppress the count of the
                    // next.
                    iswhether = 0;
                }
                else
                {
                    isusb++;
                    GlobalLogHelper.WriteGloablLog(param, NowGlobalLogState.业务层方法执行过程中, "cin.ToString().ToUpper()中含有虚拟摄像头关键字", null, new GlobalLogParamModel("cin.ToString().ToUpper()", cin.ToString().ToUpper()));
                }
            }
            // UsbCameraCount thus counts every device not recognised as a virtual camera, not only
            // USB devices.
            CheckList.UsbCameraCount = isusb;
            if (isusb > 0)  //判断是否存在摄像头
            {
                GlobalLogHelper.WriteGloablLog(param, NowGlobalLogState.业务层方法执行过程中, "isusb>0 开始进入拍照，看是否摄像头被占用", null, new GlobalLogParamModel("isusb", isusb));
                // Blocks the calling thread for 2.5 seconds before the photo check.
                Thread.Sleep(2500);
                // The method returns whatever the photo check returns, and that check also
                // rewrites ccs.
                return TimeTakePhoto_Tick();
            }
            // Reached when every device matched a virtual-camera key. The item is marked failing
            // with errorType 1 and the method returns true, whereas the empty-device case above
            // returns false.
            ccs.Reason = "计算机中不存在摄像头设备";
            ccs.errorType = 1;
            ccs.CheckState = EnumCheckState.虚拟摄像头APP;
            GlobalLogHelper.WriteGloablLog(param, NowGlobalLogState.业务层方法运行结果, "isusb=0 代表计算机中没有摄像头", null, new GlobalLogParamModel("isusb", isusb));
            return true;
        }
        /// <summary>
        /// 运行过程中是否存在虚拟摄像头
        /// </summary>
        /// <returns></returns>
        public bool RunningIsExitVirtualCamera() 
        {
            // Returns false when at least one countable device exists, even if a lost camera was
            // flagged in the same call. It also returns false when no device exists and no camera
            // key is recorded. Otherwise it returns true, and the detailed outcome is left in ccs
            // and in the checkLostCamera item.
            WriteGloablLogParam param = new WriteGloablLogParam("RunTimeRemoteDesktop.RunningIsExitVirtualCamera()");
            GlobalLogHelper.WriteGloablLog(param, NowGlobalLogState.业务层方法开始执行, "RunningIsExitVirtualCamera运行中是否存在虚拟摄像头开始加载");
            CheckComputerEntity ccs = (CheckComputerEntity)CheckList.checkItems.FirstOrDefault(p => p.checkName == "checkVirtualCamera");
            ccs.UserName = ComputerInfo.MachineInfo.GetUserName();//获取当前登录系统的userName
            // Uses the local clock, whereas the start check uses AppConfigData.globalDateTime.
            ccs.OccerTime = DateTime.Now.ToString();
            ccs.CheckState = EnumCheckState.OnChekc;
            virCamList.Clear();
            // The cached collection is emptied and replaced with a fresh DirectShow enumeration.
            // This is the step that notices plugged or unplugged devices, and FirstPlayVideo reads
            // the new collection next.
            videoDevices.Clear();
            videoDevices = new FilterInfoCollection(FilterCategory.VideoInputDevice);
            if (videoDevices.Count == 0)
            {
                GlobalLogHelper.WriteGloablLog(param, NowGlobalLogState.业务层方法执行过程中, "videoDevices.Count == 0", null, new GlobalLogParamModel("videoDevices", videoDevices));
                // virCamList was cleared above and is still empty here, so any non-empty recorded
                // key counts as missing. Only the final else returns, so after flagging, execution
                // continues into the code below.
                if (CheckList.firstPalyVideoName != "" && !virCamList.Contains(CheckList.firstPalyVideoName))
                {
                    cce.checkName = "checkLostCamera";
                    cce.CheckState = EnumCheckState.虚拟摄像头APP;
                    cce.errorType = 4;
                    cce.Reason = "摄像头设备丢失,请将摄像头拔掉重新插上再试";
                    GlobalLogHelper.WriteGloablLog(param, NowGlobalLogState.业务层方法执行过程中, "CheckList.firstPalyVideoName不等于空并且virCamList不包含CheckList.firstPalyVideoName", null, new GlobalLogParamModel("CheckList.firstPalyVideoName", CheckList.firstPalyVideoName), new GlobalLogParamModel("virCamList", virCamList));

                    // Guarded by name, so repeated polls do not add the entry twice.
                    if (!CheckList.checkItems.Any(p => p.checkName == "checkLostCamera"))//添加摄像头丢失项
                    {
                        GlobalLogHelper.WriteGloablLog(param, NowGlobalLogState.业务层方法执行过程中, "!CheckList.checkItems.any(p.checkName == checkLostCamera)", null, new GlobalLogParamModel("CheckList.checkItems", CheckList.checkItems));
                        CheckList.checkItems.Add(cce);
                    }
                }
                else if (CheckList.PlayVideoCameraName != "" && !virCamList.Contains(CheckList.PlayVideoCameraName))
                {
                    cce.checkName = "checkLostCamera";
                    cce.CheckState = EnumCheckState.虚拟摄像头APP;
                    cce.errorType = 4;
                    cce.Reason = "摄像头设备丢失,请将摄像头拔掉重新插上再试";
                    GlobalLogHelper.WriteGloablLog(param, NowGlobalLogState.业务层方法执行过程中, "CheckList.playVideoCameraName不等于空并且virCamList不包含CheckList.playVideoCameraName", null, new GlobalLogParamModel("CheckList.playVideoCameraName", CheckList.PlayVideoCameraName), new GlobalLogParamModel("virCamList", virCamList));

                    if (!CheckList.checkItems.Any(p => p.checkName == "checkLostCamera"))//添加摄像头丢失项
                    {
                        GlobalLogHelper.WriteGloablLog(param, NowGlobalLogState.业务层方法执行过程中, "!CheckList.checkItems.any(p.checkName == checkLostCamera)", null, new GlobalLogParamModel("CheckList.checkItems", CheckList.checkItems));
                        CheckList.checkItems.Add(cce);
                    }
                }
                else
                {
                    // No device and no recorded camera key: a plain 'no camera' failure that
                    // returns false.
                    ccs.Reason = "计算机中不存在摄像头设备";
                    ccs.errorType = 1;
                    ccs.CheckState = EnumCheckState.虚拟摄像头APP;
                    GlobalLogHelper.WriteGloablLog(param, NowGlobalLogState.业务层方法运行结果, "计算机中不存在摄像头", null, new GlobalLogParamModel("checkVirtualCamera", ccs));
                    return false;
                }
            }
            // Unlike the start check, nothing is added to uploadCameraInfoList here.
            for (int i = 0; i < videoDevices.Count; i++)
            {
                String cname = Ext.StrFormat("{0}_{1}", videoDevices[i].MonikerString, videoDevices[i].Name);
                GlobalLogHelper.WriteGloablLog(param, NowGlobalLogState.业务层方法执行过程中, "cname（摄像头名称）", null, new GlobalLogParamModel("cname", cname));
                virCamList.Add(cname);
                if (!camNameList.Contains(videoDevices[i].Name))
                {
                    camNameList.Add(videoDevices[i].Name);//将考试计算机中存在的camera名称赋值到list中  camName
                }
            }
            int iswhether = 0;
            int isusb = 0;//用来排除虚拟摄像头，判断后自己摄像头的个数
            CheckList.CameraList.Clear();
            CheckList.CameraList.AddRange(camNameList);
            // Same classification as in IsExitVirtualCamera: bus prefixes count, and otherwise a
            // device counts only when it matches no vosCameraKey.
            foreach (var cin in virCamList)
            {
                if (!cin.ToString().ToUpper().Contains("USB#") && !cin.ToString().ToUpper().Contains("DISPLAY#") && !cin.ToString().ToUpper().Contains("PCI#") && !cin.ToString().ToUpper().Contains("RDCAMERA_BUS#"))
                {
                    for (int i = 0; i < CheckList.vosCameraList.Count; i++)
                    {
                        if (cin.ToString().ToUpper().Contains(CheckList.vosCameraList[i].vosCameraKey.ToUpper()))
                        {
                            GlobalLogHelper.WriteGloablLog(param, NowGlobalLogState.业务层方法执行过程中, "cin.ToString().ToUpper()", null, new GlobalLogParamModel("cin.ToString().ToUpper()", cin.ToString().ToUpper()));
                            iswhether++;
                        }
                    }
                    if (iswhether == 0)
                    {
                        GlobalLogHelper.WriteGloablLog(param, NowGlobalLogState.业务层方法执行过程中, "nousb == 0", null, new GlobalLogParamModel("nousb == 0", iswhether));
                        isusb++;
                    }
                    iswhether = 0;
                }

                else
                {
                    isusb++;
                    GlobalLogHelper.WriteGloablLog(param, NowGlobalLogState.业务层方法执行过程中, "cin.ToString().ToUpper()中含有虚拟摄像头关键字", null, new GlobalLogParamModel("cin.ToString().ToUpper()", cin.ToString().ToUpper()));
                }
            }
            CheckList.UsbCameraCount = isusb;
            if (isusb > 0)
            {
                GlobalLogHelper.WriteGloablLog(param, NowGlobalLogState.业务层方法执行过程中, "isusb> 0", null, new GlobalLogParamModel("isusb", isusb));
                #region 新增   检测最终选择的虚拟摄像头
                // Even with countable devices, the camera chosen by FirstPlayVideo must still be
                // present under its exact 'moniker_name' key. If it is not, the lost-camera entry
                // is raised and this poll still returns false.
                if (CheckList.firstPalyVideoName != "" && !virCamList.Contains(CheckList.firstPalyVideoName))
                {
                    cce.checkName = "checkLostCamera";
                    cce.CheckState = EnumCheckState.虚拟摄像头APP;
                    cce.errorType = 4;
                    cce.Reason = "摄像头设备丢失,请将摄像头拔掉重新插上再试";
                    GlobalLogHelper.WriteGloablLog(param, NowGlobalLogState.业务层方法执行过程中, "CheckList.firstPalyVideoName不等于空并且virCamList不包含CheckList.firstPalyVideoName", null, new GlobalLogParamModel("CheckList.firstPalyVideoName", CheckList.firstPalyVideoName), new GlobalLogParamModel("virCamList", virCamList));

                    if (!CheckList.checkItems.Any(p => p.checkName == "checkLostCamera"))//添加摄像头丢失项
                    {
                        GlobalLogHelper.WriteGloablLog(param, NowGlobalLogState.业务层方法执行过程中, "!CheckList.checkItems.any(p.checkName == checkLostCamera)", null, new GlobalLogParamModel("CheckList.checkItems", CheckList.checkItems));
                        CheckList.checkItems.Add(cce);
                    }
                }
                else if (CheckList.PlayVideoCameraName != "" && !virCamList.Contains(CheckList.PlayVideoCameraName))
                {
                    cce.checkName = "checkLostCamera";
                    cce.CheckState = EnumCheckState.虚拟摄像头APP;
                    cce.errorType = 4;
                    cce.Reason = "摄像头设备丢失,请将摄像头拔掉重新插上再试";
                    GlobalLogHelper.WriteGloablLog(param, NowGlobalLogState.业务层方法执行过程中, "CheckList.playVideoCameraName不等于空并且virCamList不包含CheckList.playVideoCameraName", null, new GlobalLogParamModel("CheckList.playVideoCameraName", CheckList.PlayVideoCameraName), new GlobalLogParamModel("virCamList", virCamList));

                    if (!CheckList.checkItems.Any(p => p.checkName == "checkLostCamera"))//添加摄像头丢失项
                    {
                        GlobalLogHelper.WriteGloablLog(param, NowGlobalLogState.业务层方法执行过程中, "!CheckList.checkItems.any(p.checkName == checkLostCamera)", null, new GlobalLogParamModel("CheckList.checkItems", CheckList.checkItems));
                        CheckList.checkItems.Add(cce);
                    }
                }
                else
                {
                    // A camera that was lost (errorType 4) and is now present again triggers
                    // RestartCamera through BeginInvoke, so this poll does not wait for the
                    // subscribers.
                    if (cce.errorType == 4 && RestartCamera != null)
                    {
                        GlobalLogHelper.WriteGloablLog(param, NowGlobalLogState.业务层方法执行过程中, "cce.errorType == 4并且RestartCamera != null", null, new GlobalLogParamModel("cce", cce), new GlobalLogParamModel("RestartCamera", RestartCamera));

                        RestartCamera.BeginInvoke(null, null);
                    }
                    if (CheckList.checkItems.Any(p => p.checkName == "checkLostCamera"))
                    {
                        GlobalLogHelper.WriteGloablLog(param, NowGlobalLogState.业务层方法执行过程中, "CheckList.checkItems.Any(p => p.checkName == checkLostCamera)", null, new GlobalLogParamModel("CheckList.checkItems", CheckList.checkItems));
                        // Removal is by reference, so it removes the listed entry only if that
                        // entry is this cce object.
                        CheckList.checkItems.Remove(cce);
                    }
                    ccs.Reason = "计算机中存在摄像头设备";
                    // Resetting errorType to 0 means the restart fires only once per loss.
                    cce.errorType = 0;
                    ccs.errorType = 0;
                    ccs.CheckState = EnumCheckState.检测通过;
                    GlobalLogHelper.WriteGloablLog(param, NowGlobalLogState.业务层方法执行过程中, "计算机中存在摄像头设备", null, new GlobalLogParamModel("checkVirtualCamera", ccs));
                }
                GlobalLogHelper.WriteGloablLog(param, NowGlobalLogState.业务层方法运行结果, "运行中检测通过");
                return false;
                #endregion
            }
            else if (CheckList.firstPalyVideoName != "" && !virCamList.Contains(CheckList.firstPalyVideoName))
            {
                cce.checkName = "checkLostCamera";
                cce.CheckState = EnumCheckState.虚拟摄像头APP;
                cce.errorType = 4;
                cce.Reason = "摄像头设备丢失,请将摄像头拔掉重新插上再试";
                GlobalLogHelper.WriteGloablLog(param, NowGlobalLogState.业务层方法执行过程中, "CheckList.firstPalyVideoName不等于空并且virCamList不包含CheckList.firstPalyVideoName", null, new GlobalLogParamModel("CheckList.firstPalyVideoName", CheckList.firstPalyVideoName), new GlobalLogParamModel("virCamList", virCamList));

                if (!CheckList.checkItems.Any(p => p.checkName == "checkLostCamera"))//添加摄像头丢失项
                {
                    GlobalLogHelper.WriteGloablLog(param, NowGlobalLogState.业务层方法执行过程中, "!CheckList.checkItems.any(p.checkName == checkLostCamera)", null, new GlobalLogParamModel("CheckList.checkItems", CheckList.checkItems));
                    CheckList.checkItems.Add(cce);
                }
            }
            else if (CheckList.PlayVideoCameraName != "" && !virCamList.Contains(CheckList.PlayVideoCameraName))
            {
                cce.checkName = "checkLostCamera";
                cce.CheckState = EnumCheckState.虚拟摄像头APP;
                cce.errorType = 4;
                cce.Reason = "摄像头设备丢失,请将摄像头拔掉重新插上再试";
                GlobalLogHelper.WriteGloablLog(param, NowGlobalLogState.业务层方法执行过程中, "CheckList.playVideoCameraName不等于空并且virCamList不包含CheckList.playVideoCameraName", null, new GlobalLogParamModel("CheckList.playVideoCameraName", CheckList.PlayVideoCameraName), new GlobalLogParamModel("virCamList", virCamList));
                if (!CheckList.checkItems.Any(p => p.checkName == "checkLostCamera"))//添加摄像头丢失项
                {
                    GlobalLogHelper.WriteGloablLog(param, NowGlobalLogState.业务层方法执行过程中, "!CheckList.checkItems.any(p.checkName == checkLostCamera)", null, new GlobalLogParamModel("CheckList.checkItems", CheckList.checkItems));
                    CheckList.checkItems.Add(cce);
                }
            }
            else
            {
                // All devices are virtual cameras, or none exist, and no recorded key is missing.
                // Setting cce.errorType to 1 means a later recovery will not raise RestartCamera.
                ccs.Reason = "计算机中不存在摄像头设备";
                ccs.errorType = 1;
                cce.errorType = 1;
                ccs.CheckState = EnumCheckState.虚拟摄像头APP;
                GlobalLogHelper.WriteGloablLog(param, NowGlobalLogState.业务层方法执行过程中, "计算机中不存在摄像头设备", null, new GlobalLogParamModel("checkVirtualCamera", ccs));
            }
            GlobalLogHelper.WriteGloablLog(param, NowGlobalLogState.业务层方法运行结果, "运行结束");
            return true;
        }
        /// <summary>
        /// 获取摄像画面
        /// </summary>
        /// <returns></returns>
        public static bool FirstPlayVideo()
        {
            // Picks the first device whose moniker has one of the four bus prefixes, or else the
            // first device matching no vosCameraKey. It records that device's key in
            // CheckList.firstPalyVideoName and starts the shared player. It returns true when cam
            // is set and the player has started, and false otherwise or on any exception.
            WriteGloablLogParam param = new WriteGloablLogParam("RunTimeVirtualCamera.FirstPlayVideo()");
            GlobalLogHelper.WriteGloablLog(param, NowGlobalLogState.业务层方法开始执行, "FirstPlayVideo开始运行");
            bool res = false;
            try
            {
                bool isExitVosCam = false;
                bool hasUsbCam = false;
                // Reads the static videoDevices, which is the last enumeration made at type load
                // or by RunningIsExitVirtualCamera.
                for (int i = 0; i < videoDevices.Count; i++)
                {
                    if (videoDevices[i].MonikerString.ToUpper().Contains("USB#") || videoDevices[i].MonikerString.ToUpper().Contains("DISPLAY#") || videoDevices[i].MonikerString.ToUpper().Contains("PCI#") || videoDevices[i].MonikerString.ToUpper().Contains("RDCAMERA_BUS#"))
                    {

                        hasUsbCam = true;
                        cam = new VideoCaptureDevice(videoDevices[i].MonikerString);

                        // Stored in the same 'moniker_name' form as the virCamList entries, so the
                        // running check can detect when this device disappears.
                        CheckList.firstPalyVideoName = Ext.StrFormat("{0}_{1}", videoDevices[i].MonikerString, videoDevices[i].Name);
                        GlobalLogHelper.WriteGloablLog(param, NowGlobalLogState.业务层方法执行过程中, "计算机中准备使用的摄像头名称", null, new GlobalLogParamModel("CheckList.firstPalyVideoName", CheckList.firstPalyVideoName));

                        break;
                    }
                }
                if (!hasUsbCam)//如果不存在USB，不存在DISPLAY，不存在PCI和不存在RDCAMERA_BUS
                {
                    // Example: with devices [A matching a vosCameraKey, B matching none], B is
                    // picked. If both match, nothing is picked in this loop.
                    for (int i = 0; i < videoDevices.Count; i++)
                    {
                        for (int j = 0; j < CheckList.vosCameraList.Count; j++)
                        {
                            if (videoDevices[i].MonikerString.ToUpper().Contains(CheckList.vosCameraList[j].vosCameraKey.ToUpper()))
                            {
                                isExitVosCam = true;
                                GlobalLogHelper.WriteGloablLog(param, NowGlobalLogState.业务层方法执行过程中, "计算机中存在虚拟摄像头", null, new GlobalLogParamModel("hasVosCamera", isExitVosCam));
                            }
                        }
                        if (!isExitVosCam)
                        {
                            cam = new VideoCaptureDevice(videoDevices[i].MonikerString);
                            CheckList.firstPalyVideoName = Ext.StrFormat("{0}_{1}", videoDevices[i].MonikerString, videoDevices[i].Name);
                            GlobalLogHelper.WriteGloablLog(param, NowGlobalLogState.业务层方法执行过程中, "计算机中准备使用的摄像头设备", null, new GlobalLogParamModel(" CheckList.firstPalyVideoName", CheckList.firstPalyVideoName));

                            break;
                        }
                        // Reset so a match on one device does not disqualify the next.
                        isExitVosCam = false;
                    }
                }

                // cam is not reset at the start of this method, so a device chosen by an earlier
                // call keeps this true even when nothing matched now.
                if (cam != null)
                {
                    vsp.VideoSource = cam;
                    // Start opens the device and begins delivering frames to the player. If
                    // CloseCamera has nulled vsp, the previous line throws and the catch returns
                    // false.
                    vsp.Start();
                    GlobalLogHelper.WriteGloablLog(param, NowGlobalLogState.业务层方法执行过程中, "打开摄像头 cam!=null   vsp.Start()", null, new GlobalLogParamModel("vsp", vsp));

                    res = true;
                }
                else
                {
                    res = false;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrorLog("FirstPlayVideo", ErrorLogTag.虚拟摄像头, ex);
                GlobalLogHelper.WriteGloablLog(param, NowGlobalLogState.业务层方法运行结果, "FirstPlauVideo中出现错误", ex);
                res = false;
            }
            GlobalLogHelper.WriteGloablLog(param, NowGlobalLogState.业务层方法运行结果, "FirstPlauVideo运行结束");
            return res;
        }
        /// <summary>
        /// 拍照判断摄像头正常情况
        /// </summary>
        /// <returns></returns>
        public bool TimeTakePhoto_Tick()
        {
            // Maps the TakePhoto result onto the checkVirtualCamera item. A null result means the
            // device is occupied (errorType 3, returns false); anything else passes (errorType 0,
            // returns true). It has the same precondition on checkItems as the other checks.
            WriteGloablLogParam param = new WriteGloablLogParam("TimeTakePhoto_Tick()");
            GlobalLogHelper.WriteGloablLog(param, NowGlobalLogState.业务层方法开始执行, "TimeTakePhoto_Tick开始加载");
            CheckComputerEntity ccs = (CheckComputerEntity)CheckList.checkItems.FirstOrDefault(p => p.checkName == "checkVirtualCamera");
            if (TakePhoto() == null)
            {
                ccs.Reason = "计算机摄像头设备已打开,请先关闭";
                ccs.errorType = 3;
                ccs.CheckState = EnumCheckState.虚拟摄像头APP;
                GlobalLogHelper.WriteGloablLog(param, NowGlobalLogState.业务层方法运行结果, "TakePhoto() == null说明计算机摄像头被占用", null, new GlobalLogParamModel("checkVirtualCamera", ccs));

                return false;
            }
            ccs.Reason = "计算机中存在摄像头设备";
            ccs.errorType = 0;
            ccs.CheckState = EnumCheckState.检测通过;
            GlobalLogHelper.WriteGloablLog(param, NowGlobalLogState.业务层方法运行结果, "TakePhoto() != null说明计算机摄像头正常", null, new GlobalLogParamModel("checkVirtualCamera", ccs));

            return true;
        }
        /// <summary>
        ///拍照，返回照片
        /// </summary>
        /// <returns></returns>
        public Object TakePhoto()
        {
            // Stops the shared player, waits for it to stop, and returns the new 1x1 bitmap
            // created here rather than a captured frame. The player stays assigned but stopped, so
            // it must be started again before frames are read.
            Bitmap tp = new Bitmap(1, 1);
            #region 关闭捕捉画面
            WriteGloablLogParam param = new WriteGloablLogParam("TakePhoto()");
            GlobalLogHelper.WriteGloablLog(param, NowGlobalLogState.业务层方法开始执行, "TakePhoto开始加载");
            if (vsp != null)
            {
                vsp.SignalToStop();
                // WaitForStop blocks until the player's video source has stopped, so the device is
                // released before the method returns.
                vsp.WaitForStop();
            }
            GlobalLogHelper.WriteGloablLog(param, NowGlobalLogState.业务层方法运行结果, "获取一张照片结束", null, new GlobalLogParamModel("tp", tp));
            #endregion
            return tp;
        }
        /// <summary>
        /// 关闭摄像头
        /// </summary>
        public static void CloseCamera()
        {
            // Stops the player and then drops the only static reference to it. Nothing in this
            // class recreates the player, so after this call every method here that touches it
            // fails.
            WriteGloablLogParam param = new WriteGloablLogParam("CloseCamera()");
            GlobalLogHelper.WriteGloablLog(param, NowGlobalLogState.业务层方法开始执行, "CloseCamera开始加载");
            if (vsp != null)
            {
                vsp.SignalToStop();
                vsp.WaitForStop();
                vsp.Stop();
                vsp = null;
            }
            GlobalLogHelper.WriteGloablLog(param, NowGlobalLogState.业务层方法运行结果, "CloseCamera运行结束");
        }
        /// <summary>
        /// 获取当前运行的摄像头
        /// </summary>
        /// <returns></returns>
        public Bitmap GetCurrentVideoFrame()
        {
            WriteGloablLogParam param = new WriteGloablLogParam("GetCurrentVideoFrame()");
            GlobalLogHelper.WriteGloablLog(param, NowGlobalLogState.业务层方法开始执行, "GetCurrentVideoFrame开始加载");
            // Throws NullReferenceException if CloseCamera has already run, and may yield null
            // before the player has received its first frame.
            Bitmap videoFrame = vsp.GetCurrentVideoFrame();
            GlobalLogHelper.WriteGloablLog(param, NowGlobalLogState.业务层方法运行结果, "vsp.GetCurrentVideoFrame()获取一帧", null, new GlobalLogParamModel("videoFrame", videoFrame));
            return videoFrame;
        }

        public bool Check()
        {
            // Both IRunTime entry points throw NotSupportedException, so callers must use the
            // camera methods of this class.
            throw new NotSupportedException();
        }

        public bool Do()
        {
            throw new NotSupportedException();
        }
    }
}
