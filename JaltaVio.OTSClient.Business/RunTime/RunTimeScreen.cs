/*
 * Checks the attached displays during an exam and records the result on the shared "checkScreen"
 * entry of CheckList.checkItems. Check first calls GetDisplayInfo, which rebuilds
 * CheckList.displayInfos from the Windows display API and each monitor's EDID data, and then
 * decides by how many entries it found. With more than one display it warns, and on later runs it
 * may raise HasPrimaryScreen so that a subscriber blacks out the secondary screens, with the
 * primary field capping how often that happens. With one display it matches the display text
 * against a blacklist; a clean result closes any black form, resets the counter and saves the
 * screen list as the baseline. An optional full-screen check then raises GetScreenSizeH and reads
 * AppDataTemp.isScreenSizeError.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Security.AccessControl;
using System.Security.Principal;
using JaltaVio.OTSClient.Model.App.AppModel;
using JaltaVio.OTSClient.Utils.GlobalLog;
using JaltaVio.OTSClient.AppData;
using JaltaVio.OTSClient.Utils.Json;
using WindowsDisplayAPI;
using EDIDParser;
using System.Management;
using EDIDParser.Descriptors;

namespace JaltaVio.OTSClient.Business.RunTime
{
    /// <summary>
    /// 考试过程中，检测显示器
    /// </summary>
    public class RunTimeScreen : IRunTime
    {
        /// <summary>
        /// 记录已让副显示器变黑的次数
        /// </summary>
        public int primary = 0;

        /// <summary>
        /// 显示器运行检查
        /// </summary>
        /// <returns></returns>
        public bool Check()
        {
            WriteGloablLogParam wparam = new WriteGloablLogParam("RunTimeScreen.Check()");
            GlobalLogHelper.WriteGloablLog(wparam, NowGlobalLogState.Start, "RunTimeScreen.Check()开始加载");
            // The method returns true only on the single-display, not-blacklisted path; every
            // other path returns false.
            bool isFlag = false;
   
            // This is the shared entry in CheckList.checkItems, so the state, reason and error
            // type set below are visible to anything else that reads that list.
            CheckComputerEntity checkComputerEntity = CheckList.checkItems.FirstOrDefault(p=>p.checkName== "checkScreen");
            checkComputerEntity.UserName = Business.ComputerInfo.MachineInfo.GetUserName();
            checkComputerEntity.OccerTime = AppConfigData.globalDateTime.ToString();
            checkComputerEntity.CheckState = EnumCheckState.Checking;

            List<Screen> screenList = Screen.AllScreens.ToList();
            // GetDisplayInfo clears and refills CheckList.displayInfos, so the list read on the
            // next line is always fresh for this run.
            GetDisplayInfo();
            List<DisplayInfoModel> displayInfos = CheckList.displayInfos;
            if (displayInfos.Count() > 1)
            {
                GlobalLogHelper.WriteGloablLog(wparam, NowGlobalLogState.Run, "存在多个显示器", null, new GlobalLogParamModel("_checkScreen", displayInfos));
                // Both branches set the same warning; only runs after the first may go on to black
                // out the other screens.
                if (AppDataTemp.isFirstRunScreenCheck)
                {
                    checkComputerEntity.CheckState = EnumCheckState.Warn;
                    checkComputerEntity.Reason = "存在多个显示器";
                    checkComputerEntity.errorType = 6;
                    // The logged secondary count is total minus one; for example, three displays
                    // log 2.
                    GlobalLogHelper.WriteGloablLog(wparam, NowGlobalLogState.Run, "副显示器的个数", null, new GlobalLogParamModel("primary", displayInfos.Count() - 1));
                }
                else
                {
                    checkComputerEntity.CheckState = EnumCheckState.Warn;
                    checkComputerEntity.Reason = "存在多个显示器";
                    checkComputerEntity.errorType = 6;
                    GlobalLogHelper.WriteGloablLog(wparam, NowGlobalLogState.Run, "副显示器的个数", null, new GlobalLogParamModel("primary", displayInfos.Count() - 1));
                    // The baseline in CheckList.ScreenList is stored only after a successful
                    // single-display check. For example, if the baseline has 0 non-primary screens
                    // and there is now 1, the counts differ and a blackout is considered.
                    if (screenList.Count(p => p.Primary == false) != CheckList.ScreenList.Count(p => p.Primary == false))
                    {
                        if (primary < screenList.Count(p => p.Primary == false))
                        {
                            GlobalLogHelper.WriteGloablLog(wparam, NowGlobalLogState.Run, "开始让副显示器变黑", null, new GlobalLogParamModel("primary", primary));

                            // The event is started asynchronously, so Check does not wait for the
                            // black form to appear before it increments the counter.
                            SetOtherSreensBlack();

                            GlobalLogHelper.WriteGloablLog(wparam, NowGlobalLogState.Run, "让副显示器变黑结束", null, new GlobalLogParamModel("primary", primary));

                            primary++;
                        }
                    }
                }
                isFlag = false;
            }
            else
            {

                List<string> screenBlacklists = new List<string>();

                // The blacklist is on by default; the setting is compared case-insensitively
                // against "TRUE".
                if (SessionConfigInfoData.Get<string>("app_IsOpenBlacklist", "TRUE").ToUpper() == "TRUE")
                {
                    screenBlacklists = CheckList.vosScreenList.Select(p => p.vosCameraKey).ToList();//黑名单里的显示器
                }
                else
                {
                    // A null list disables matching, and the test below handles null as well as
                    // empty.
                    screenBlacklists = null;
                }

                bool isExist = false;

                if (screenBlacklists != null && screenBlacklists.Any())
                {
                    var display = displayInfos.FirstOrDefault();
                    // A display counts as blacklisted when its DisplayInfo text contains any key,
                    // ignoring case. That text is the display's JSON, or an exception message if
                    // serialization failed.
                    isExist = screenBlacklists.Any(p=>display.DisplayInfo.ToUpper().Contains(p.ToUpper()));
                }

                if (!isExist)
                {
                    // Closes the black form left by an earlier blackout, now that only one display
                    // remains.
                    if (AppDataTemp.frmblak != null && !AppDataTemp.frmblak.IsDisposed)
                    {
                        AppDataTemp.frmblak.Close();
                        AppDataTemp.frmblak.Dispose();
                    }
                    // Resetting the counter and saving this screen list as the new baseline lets a
                    // later multi-display run trigger the blackout again.
                    primary = 0;
                    CheckList.ScreenList = screenList;
                    checkComputerEntity.CheckState = EnumCheckState.Success;
                    checkComputerEntity.Reason = "计算机上只存在一个显示器";
                    GlobalLogHelper.WriteGloablLog(wparam, NowGlobalLogState.Run, "计算机上只有一个显示器", null, new GlobalLogParamModel("CheckList.ScreenList", CheckList.ScreenList));
                    isFlag = true;
                }
                else
                {
                    checkComputerEntity.CheckState = EnumCheckState.Warn;
                    checkComputerEntity.Reason = "存在非法显示器";
                    checkComputerEntity.errorType = 7;
                    isFlag = false;
                }
            }


            // The full-screen check is off by default and is enabled only by a value equal to
            // "TRUE" in any case.
            if (SessionConfigInfoData.Get<string>("app_openCheckFullScreen", "false").ToUpper() == "TRUE")
            {
                // This only replaces a Success state, and never on the first run, so warnings set
                // above are kept.
                if (checkComputerEntity.CheckState == EnumCheckState.Success && !AppDataTemp.isFirstRunScreenCheck)
                {
                    // The handler reports through AppDataTemp.isScreenSizeError, which is read
                    // right after, instead of through a return value.
                    GetScreenSizeH.BeginInvoke(null, null);
                    if (AppDataTemp.isScreenSizeError)
                    {
                        checkComputerEntity.CheckState = EnumCheckState.Warn;
                        checkComputerEntity.Reason = "考试系统非全屏状态";
                    }
                    else
                    {
                        checkComputerEntity.CheckState = EnumCheckState.Success;
                        checkComputerEntity.Reason = "全屏状态正常";
                    }
                }
            }

            GlobalLogHelper.WriteGloablLog(wparam, NowGlobalLogState.End, "检测显示器运行完成", null, new GlobalLogParamModel("CheckList.ScreenList", CheckList.ScreenList));
            // The full-screen result changes only the entity's state and reason, not the returned
            // flag.
            return isFlag;
        }

        /// <summary>
        /// 始终获取显示器参数
        /// </summary>
        public void GetDisplayInfo()
        {
            // The shared list is emptied first and refilled only at the end, so an enumeration
            // failure leaves it empty.
            CheckList.displayInfos.Clear();
            List<DisplayInfoModel> displays = new List<DisplayInfoModel>();
            try
            {
                var _displayInfo = Display.GetDisplays().ToList();
                foreach (var d in _displayInfo)
                {
                    DisplayInfoModel displayInfoModel = new DisplayInfoModel();
                    // A null entry still adds an empty model, so the count matches what
                    // Display.GetDisplays returned.
                    if (d != null)
                    {
                        byte[] edidData = null;
                        try
                        {
                            // The raw EDID bytes are read from the "EDID" value under the device's
                            // PnP registry key "Device Parameters"; a missing value leaves
                            // edidData null.
                            using (var key = d.OpenDevicePnPKey())
                            {
                                using (var subKey = key.OpenSubKey(@"Device Parameters"))
                                {
                                    edidData = (Byte[])subKey.GetValue("EDID", null);
                                }
                            }
                            displayInfoModel.DisplayInfo = d.ToJson();
                        }
                        catch (Exception displayEx)
                        {
                            // The exception message takes the place of the display JSON, so it is
                            // this text that blacklist matching will scan.
                            displayInfoModel.DisplayInfo = displayEx.Message;
                        }
                        if (edidData != null)
                        {
                            try
                            {
                                EDID _edid = new EDID(edidData);
                                if (_edid != null)
                                {
                                    // Each group of EDID fields is read in its own try, so a
                                    // failure in one group does not lose the others.
                                    try
                                    {
                                        displayInfoModel.EDIDInfo = _edid.ToString();
                                    }
                                    catch { }
                                    try
                                    {
                                        displayInfoModel.ManufactureDate = _edid.ManufactureDate;
                                        displayInfoModel.ManufacturerCode = _edid.ManufacturerCode;
                                        displayInfoModel.ProductCode = _edid.ProductCode;
                                        displayInfoModel.SerialNumber = _edid.SerialNumber;
                                    }
                                    catch { }
                                    try
                                    {
                                        foreach (var descri in _edid.Descriptors)
                                        {
                                            if (descri != null)
                                            {
                                                // Only string descriptors are kept; other descriptor
                                                // types are skipped.
                                                if(descri is StringDescriptor)
                                                {
                                                    displayInfoModel.Descriptors.Add(descri.ToString());
                                                }
                                            }
                                        }
                                    }
                                    catch { }
                                }

                            }
                            catch (Exception ex)
                            {
                                // Sets EdidErrorMsg when the EDID bytes cannot be parsed.
                                displayInfoModel.EdidErrorMsg = ex.Message;
                            }

                        }
                    }
                    displays.Add(displayInfoModel);
                }
            }
            catch (Exception)
            {
            }

            CheckList.displayInfos.AddRange(displays);
        }

        /// <summary>
        /// 使其他显示器黑屏
        /// </summary>
        private void SetOtherSreensBlack()
        {
            WriteGloablLogParam wparam = new WriteGloablLogParam("RunTimeScreen.SetOtherSreensBlack()");
            GlobalLogHelper.WriteGloablLog(wparam, NowGlobalLogState.Start, "RunTimeScreen.SetOtherSreensBlack()开始加载");
            // With no subscriber, nothing is blacked out, yet Check still increments its counter.
            if (HasPrimaryScreen != null)
            {
                GlobalLogHelper.WriteGloablLog(wparam, NowGlobalLogState.Run, "用委托设置其他显示器为黑屏", null, new GlobalLogParamModel("HasPrimaryScreen", HasPrimaryScreen));
                HasPrimaryScreen.BeginInvoke(null, null);
            }
            GlobalLogHelper.WriteGloablLog(wparam, NowGlobalLogState.End, "设置其他显示器黑屏结束");
        }

        /// <summary>
        /// 是否显示黑色窗体事件
        /// </summary>
        public event HasPrimaryScreenHandler HasPrimaryScreen = null;
        public delegate void HasPrimaryScreenHandler();

        /// <summary>
        /// Raised by the full-screen check; its subscriber is expected to set
        /// AppDataTemp.isScreenSizeError.
        /// </summary>
        public event GetScreenSizeHandler GetScreenSizeH = null;
        public delegate void GetScreenSizeHandler();

        /// <summary>
        /// Check is the entry point of this class; Do is not supported and always throws.
        /// </summary>
        public bool Do()
        {
            throw new NotSupportedException();
        }
    }
}
