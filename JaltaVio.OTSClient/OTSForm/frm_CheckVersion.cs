/*
 * Checks for a client update at startup and then either hands off to the updater or opens
 * frm_FirstRunTimeCheck. The constructor shows the checking panel, and a background task then runs
 * CheckVersion when AppConfigData.IsUpdate is set, or GoExam when it is not. CheckVersion decides
 * by how many entries the service returns: one entry goes to NowUpdate, two entries give a current
 * and a next version, and any other count proceeds without updating. Work done off the UI thread
 * touches controls only through _formPost.Post, and every path ends in either GoExam or GoUpdate.
 */
using JaltaVio.OTSClient.Utils.GlobalLog;
using JaltaVio.OTSClient.AppData;
using JaltaVio.OTSClient.Business;
using JaltaVio.OTSClient.Business.OTSApi;
using JaltaVio.OTSClient.Business.VersionManage;
using JaltaVio.OTSClient.Facade;
using JaltaVio.OTSClient.Model.Api.ManageService;
using JaltaVio.OTSClient.Update.AutoUpdateHelper;
using JaltaVio.OTSClient.Utils;
using JaltaVio.OTSClient.Utils.Extend;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace JaltaVio.OTSClient.OTSForm
{
    public partial class frm_CheckVersion : frm_AppStartBaseForm
    {
        /// <summary>
        /// Captured in the constructor so the background task can post control changes back to the
        /// thread that built the form.
        /// </summary>
        private SynchronizationContext _formPost;
        private TaskFactory taskFactory = new TaskFactory();

        /// <summary>
        /// Filled by CheckVersion; nextVersion stays null unless exactly two results came back,
        /// which is why the update button falls back to GoExam.
        /// </summary>
        private VerGetUpdatePathResult nowVersion = null;
        private VerGetUpdatePathResult nextVersion = null;
        /// <summary>
        /// Shared by CheckUpdate and GoUpdate; NowUpdate always runs CheckUpdate just before
        /// GoUpdate, so au.Update uses the config loaded for the same path.
        /// </summary>
        private AutoUpdater au = new AutoUpdater();

        public frm_CheckVersion()
        {
            // Kept hidden until SetDefault has sized the form and sets Visible to true.
            this.Visible = false;
            InitializeComponent();
            _formPost = SynchronizationContext.Current;
            FormMove(panel_Base, panel_CheckUpdate, panel_SelectUpdate, layPanel_Check, lab_CheckTip, lab_CheckTitle);

            ShowCheckArea(emun_CheckMode.checkUpdate);
        }

        private void ShowCheckArea(emun_CheckMode checkMode)
        {
            // Queued ahead of the panel changes below, so those callbacks run after this reset;
            // the state argument 1 is not read by any lambda.
            _formPost.Post(_ => { SetDefault(checkMode); }, 1);
            if (checkMode == emun_CheckMode.checkUpdate)
            {
                _formPost.Post(_ => { panel_CheckUpdate.Show(); tim_showTip.Start(); }, 1);
                taskFactory.StartNew(() =>
                {
                    // Runs on a task-factory thread after a one-second pause, so the service call
                    // in CheckVersion does not block the form.
                    Thread.Sleep(1000);
                    if (AppConfigData.IsUpdate)
                    {
                        CheckVersion();
                    }
                    else
                    {
                        GoExam();
                    }
                });
            }
            else if (checkMode == emun_CheckMode.userSelect)
            {
                _formPost.Post(_ =>
                {
                    panel_CheckUpdate.Hide();
                    panel_SelectUpdate.Hide();
                    string nextVer = "";
                    // A null nextVersion leaves nextVer empty, so the title then shows "v" with no
                    // number.
                    try
                    {
                        nextVer = nextVersion.version;
                    }
                    catch { }
                    lab_UpdateTitle.Text = "检测到新版本:v{0}".StrFormat(nextVer);
                    panel_SelectUpdate.Show();
                }, 1);
            }
        }

        /// <summary>
        /// Fires once, 10000 ms after SetDefault arms the timer, to reveal the long-wait tip and
        /// then stop.
        /// </summary>
        private void tim_showTip_Tick(object sender, EventArgs e)
        {
            lab_CheckTip.Show();
            tim_showTip.Stop();
        }

        #region 基础事件
        /// <summary>
        /// Resets both panels to the top-left, hides the tip and stops the timer, then sizes the
        /// form to the active panel: 95 for checking, 300 for selection. panel_CheckUpdate is shown
        /// in both modes; in userSelect mode the callback queued after this one hides it again.
        /// </summary>
        private void SetDefault(emun_CheckMode checkMode)
        {
            //隐藏内容
            lab_CheckTip.Hide();
            panel_CheckUpdate.Location = new Point(0, 0);
            panel_SelectUpdate.Location = new Point(0, 0);
            tim_showTip.Interval = 10000;
            tim_showTip.Stop();

            //Panel控件全部隐藏
            panel_CheckUpdate.Hide();
            panel_SelectUpdate.Hide();

            if (checkMode == emun_CheckMode.userSelect)
            {
                SetHeight(panel_SelectUpdate.Height);
                this.Refresh();
            }
            else if (checkMode == emun_CheckMode.checkUpdate)
                SetHeight(panel_CheckUpdate.Height);
            panel_CheckUpdate.Show();
            this.Visible = true;
        }
        #endregion

        #region 用户操作功能
        private void imgBtn_Update_Click(object sender, EventArgs e)
        {
            if (nextVersion != null)
            {
                NowUpdate(nextVersion.updatePath, nextVersion.AppVersionManageID);
            }
            else
            {
                GoExam();
            }
        }

        /// <summary>
        /// 不需要更新
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void imgBtn_NoUpdate_Click(object sender, EventArgs e)
        {
            GoExam();
        }

        /// <summary>
        /// Stores the skipped version through SetPassVersion; CheckVersion later compares
        /// UnifiedVersionAppData.passVersion against the next version without regard to case.
        /// </summary>
        private void labBtn_PassVer_Click(object sender, EventArgs e)
        {
            PassVersion(nextVersion.version.ToString());
            GoExam();
        }
        #endregion

        private void CheckVersion()
        {
            string appIdentity = AppConfigData.appIdentity;
            
            try
            {
                List<VerGetUpdatePathResult> result = Facade.OTSClientManageService.AppVerManage.GetUpdatePath(new VerGetUpdatePathRequest
                {
                    appIdentity = appIdentity,
                    tenantCode = AppConfigData.schoolCode,
                });
                // Picks the entry whose appIdentity matches, so that GoExam can report a version
                // in the single-result case.
                nowVersion = result.FirstOrDefault(p => p.appIdentity == appIdentity);
                if (result.Count == 1)
                {
                    NowUpdate(result.FirstOrDefault().updatePath, result.FirstOrDefault().AppVersionManageID);
                }
                else if (result.Count == 2)
                {
                    // Sorting by AppVersionManageID in descending order makes the higher ID the
                    // next version; for example, IDs 15 and 12 give nextVersion = 15 and
                    // nowVersion = 12.
                    var updateList = result.OrderByDescending(p => p.AppVersionManageID).ToList();
                    nextVersion = updateList[0];
                    nowVersion = updateList[1];
                    // If the current version's own update config already reports that an update is
                    // needed, the newer version is installed without asking the user.
                    if (CheckUpdate(nowVersion.updatePath))
                    {
                        NowUpdate(nextVersion.updatePath, nextVersion.AppVersionManageID);
                    }
                    else
                    {
                        // A skipped version is matched case-insensitively, so a stored "V1.2"
                        // equals a next version of "v1.2", and the selection panel is not shown.
                        if (UnifiedVersionAppData.passVersion != null &&
                            UnifiedVersionAppData.passVersion.Any(p => p.ToLower().Equals(nextVersion.version.ToLower())))
                        {
                            GoExam();
                        }
                        else
                        {
                            ShowCheckArea(emun_CheckMode.userSelect);
                        }
                    }
                }
                else
                {
                    GoExam();
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a service error or an empty entry, is logged and the app
                // continues without updating.
                LogHelper.WriteErrorLog("CheckVersion()", 7, ex);
                GoExam();
            }
        }
        /// <summary>
        /// Falls back to "ver error" when there is no nowVersion. Close and the next form's Show
        /// are posted because this method is also called from the background task.
        /// </summary>
        private void GoExam()
        {
            try
            {
                AppConfigData.appVersion = "ver error";
                if (nowVersion != null)
                {
                    AppConfigData.appVersion = nowVersion.version;
                }
            }
            catch
            {
                AppConfigData.appVersion = "ver error";
            }
            _formPost.Post(_ =>
            {
                this.Close();
                new frm_FirstRunTimeCheck().Show();
            }, 1);
        }
        private void PassVersion(string version)
        {
            OTSUnifiedVersionManagementBusiness.SetPassVersion(version);
        }
        /// <summary>
        /// Re-checks the given path and starts the update only when au reports that one is needed;
        /// otherwise the app continues normally.
        /// </summary>
        private void NowUpdate(string updateJsonPath, int verId)
        {
            if (CheckUpdate(updateJsonPath))
            {
                GoUpdate(verId);
            }
            else
            {
                GoExam();
            }
        }
        /// <summary>
        /// Writes the path into AppConfigData.updateServerUrl before au.LoadConfig runs. Any
        /// exception is logged and counted as no update.
        /// </summary>
        private bool CheckUpdate(string updateJsonPath)
        {
            try
            {
                JaltaVio.OTSClient.AppData.AppConfigData.updateServerUrl = updateJsonPath;
                au.LoadConfig();
                if (au.needUpdata())
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                JaltaVio.OTSClient.Utils.LogHelper.WriteErrorLog("CheckUpdate()", 7, ex);
                return false;
            }
        }

        /// <summary>
        /// Records the update with verId and subscribes to ShowAndHide before au.Update starts on a
        /// background task, so the event cannot fire before the handler is attached.
        /// </summary>
        private void GoUpdate(int verId)
        {
            Facade.OTSClientManageService.AppVerManage.SetUpdateCount(verId);
            au.ShowAndHide += Au_ShowAndHide;
            taskFactory.StartNew(au.Update);
        }

        private void Au_ShowAndHide()
        {
            WriteGloablLogParam gloablLogParam = new WriteGloablLogParam("Au_ShowAndHide()");
            GlobalLogHelper.WriteGloablLog(gloablLogParam, NowGlobalLogState.ADD_BEFORE, "Au_ShowAndHide开始加载");
            // Close and Dispose are posted to the UI thread, so the "end" log entry is written
            // when the close is queued, not after it has happened.
            _formPost.Post(_ =>
            {
                this.Close();
                this.Dispose();
            }, 1);
            GlobalLogHelper.WriteGloablLog(gloablLogParam, NowGlobalLogState.ADD_LOADED, "Au_ShowAndHide结束");
        }

        private void frm_CheckVersion_Load(object sender, EventArgs e)
        {
           // Loads the school's version info before the footer is filled from
           // AppConfigData.appVersion and AppConfigData.markName.
           VersionUtils.GetSchoolVerInfo(AppConfigData.schoolCode, AppConfigData.appIdentity);
            SetFootVerInfo(AppConfigData.appVersion, AppConfigData.markName);
        }
    }
}
