/*
 * Starts the client from a hidden, disabled, borderless form. The constructor loads configuration
 * and local data, creates the hidden main client window, and picks the first window to show from
 * the start parameters, the cached school code or the last selected school. Two designer timers
 * share AppConfigData.globalDateTime under one lock: one moves it forward ten seconds every ten
 * seconds, and the other replaces it with server time every minute. Startup failures are logged
 * and rethrown, while time sync failures are ignored.
 */
using JaltaVio.OTSClient.AppData;
using JaltaVio.OTSClient.AppStatic;
using JaltaVio.OTSClient.Business.StartRun;
using JaltaVio.OTSClient.Business.VersionManage;
using JaltaVio.OTSClient.CheckTask;
using JaltaVio.OTSClient.Facade.OTSClientManageService;
using JaltaVio.OTSClient.Utils;
using JaltaVio.OTSClient.Utils.Extend;
using JaltaVio.OTSClient.Utils.GlobalLog;
using JaltaVio.OTSClient.Utils.Net;
using System;
using System.Windows.Forms;


namespace JaltaVio.OTSClient.OTSForm
{
    /// <summary>
    /// 首次加载窗体操作
    /// </summary>
    public partial class frm_FirstMain : Form
    {
        /// <summary>
        /// 模拟服务器时间计时器
        /// </summary>
        private System.Windows.Forms.Timer Autotimer;

        /// <summary>
        /// 自动同步服务器时间计时器
        /// </summary>
        private System.Windows.Forms.Timer AutoSyncSerciceTime;

        /// <summary>
        /// Lock object shared by both timer handlers, so the ten-second increment and the server
        /// overwrite of globalDateTime do not run at the same time.
        /// </summary>
        private object globalDateTimeChange = new object();

        public frm_FirstMain()
        {
            InitializeComponent();
            WriteGloablLogParam wlp = new WriteGloablLogParam("frm_FirstMain");
            GlobalLogHelper.WriteGloablLog(wlp, NowGlobalLogState.Info, "frm_FirstMain()加载InitializeComponent()后开始运行");
            // Repeats the hidden, minimized, taskbar-free state set by the designer and calls
            // SetVisibleCore(false), so this form stays invisible while the startup windows are
            // shown.
            this.WindowState = FormWindowState.Minimized;
            this.ShowInTaskbar = false;
            SetVisibleCore(false);
            //初始化安全机制
            NetHelper.InitialSecurityProtocol();
            //读取本地的server列表
            ServerHostListService.LoadLocalServerHostList();
            //初始化主界面信息
            AppStatic.BaseForm.ClientMain = new frm_ClientMain();
            // The main client window is created now but kept invisible and minimized; the first
            // window chosen below is shown instead.
            AppStatic.BaseForm.ClientMain.ct = new OTSClientTask();
            AppStatic.BaseForm.ClientMain.Visible = false;
            AppStatic.BaseForm.ClientMain.WindowState = FormWindowState.Minimized;
            try
            {
                //程序开始加载配置项
                LoadData.LoadAppConfig();
                //记录程序开始运行
                LogHelper.WriteInfoLog("start app");
                //加载加密数据
                LoadData.LoadMangeEncryptionData();
                //读取缓存的选校信息
                LoadData.LoadSelectSchoolVersion();
                AppConfigData.appIdentity = VersionUtils.GetAppIdentity();
                // Defaults to the school selection window; each branch below may replace it.
                enum_firstShowForm firstForm = enum_firstShowForm.selectForm;
                // Example: a client login with a tenant set and an empty cached school code copies
                // the tenant into schoolCode and goes to version checking.
                if (AppConfigData.ClientStartParm.isClientLogin && !Ext.IsNullOrEmpty(AppConfigData.ClientStartParm.tenant))
                {
                    //判断此时传过来的学校是否是为空，为空的话就赋值为其租户编号
                    if (Ext.IsNullOrEmpty(AppConfigData.schoolCode))
                    {
                        AppConfigData.schoolCode = AppConfigData.ClientStartParm.tenant;
                    }
                    firstForm = enum_firstShowForm.checkForm;
                }
                else if (!Ext.IsNullOrEmpty(AppConfigData.schoolCode))
                {
                    firstForm = enum_firstShowForm.checkForm;
                }
                else if (Ext.IsNullOrEmpty(AppConfigData.schoolCode))
                {
                    //首先检查最后选择的学校
                    String lastSchoolCode = String.Empty;
                    // With no cached school code, the last selected school decides: a non-empty
                    // code becomes schoolCode and opens the selected-school window, otherwise the
                    // school selection window opens.
                    if (AppData.UnifiedVersionAppData.highPrioritySchool != null)
                    {
                        lastSchoolCode = AppData.UnifiedVersionAppData.highPrioritySchool.selectSchoolCode;
                    }
                    if (Ext.IsNullOrEmpty(lastSchoolCode))
                    {
                        firstForm = enum_firstShowForm.selectForm;
                    }
                    else
                    {
                        AppConfigData.schoolCode = lastSchoolCode;
                        firstForm = enum_firstShowForm.changeForm;
                    }
                }
                if (firstForm == enum_firstShowForm.checkForm)
                {
                    frm_CheckVersion win = new frm_CheckVersion();
                    win.Show();
                }
                else if (firstForm == enum_firstShowForm.selectForm)
                {
                    frm_SelectSchoolPage win = new frm_SelectSchoolPage();
                    win.Show();
                }
                else if (firstForm == enum_firstShowForm.changeForm)
                {
                    frm_SelectedSchoolPage win = new frm_SelectedSchoolPage();
                    win.Show();
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrorLog("frm_FirstMain();", ErrorType.FrmCatchException, ex);
                GlobalLogHelper.WriteGloablLog(wlp, NowGlobalLogState.Error, "frm_FirstMain()运行中catch到frm_FirstRunTimeCheck类出问题", ex);
                // Rethrows after logging, so the failure reaches whoever created this form.
                throw;
            }
            GlobalLogHelper.WriteGloablLog(wlp, NowGlobalLogState.Error, "frm_FirstMain()运行完成", null);
        }
        /// <summary>
        /// 关闭程序
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Application_ApplicationExit(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Handles a primary-screen notice by queuing PrimaryScreenBlack on this form's UI thread,
        /// without waiting for it to finish.
        /// </summary>
        private void Rts_HasPrimaryScreen(Screen sc)
        {
            //跨线程调主线程用this.BeginInvoke
            this.BeginInvoke(new Action(() =>
            {
                PrimaryScreenBlack(sc);
            }));
        }

        /// <summary>
        /// Covers the given screen with a black, borderless, topmost window. Location and manual
        /// start position are set before maximizing, so the window maximizes on that screen rather
        /// than on the default one.
        /// </summary>
        public void PrimaryScreenBlack(Screen sc)
        {
            Form f = new Form();
            //设置窗体的背景色
            f.BackColor = System.Drawing.Color.Black;
            //设置窗体位置为初始化位置
            f.Location = sc.Bounds.Location;
            f.StartPosition = FormStartPosition.Manual;

            //去掉标题栏
            f.FormBorderStyle = FormBorderStyle.None;
            f.TopMost = true;

            //窗口模式
            f.TopLevel = true;
            //窗体最大化
            f.WindowState = FormWindowState.Maximized;
            f.Show();

        }
        /// <summary>
        /// 更新内存时间
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Autotimer_Tick(object sender, EventArgs e)
        {
            // Runs every 10000 ms, so adding ten seconds keeps globalDateTime moving like a clock
            // between server syncs. For example, after a sync to 12:00:00, six ticks bring it to
            // 12:01:00, around when the next sync is due.
            lock (globalDateTimeChange)
            {
                //变化十秒
                AppConfigData.globalDateTime = AppConfigData.globalDateTime.AddSeconds(10);
            }
        }
        /// <summary>
        /// 设置程序在启动时窗口不显示
        /// </summary>
        /// <param name="value"></param>
        protected override void SetVisibleCore(bool value)
        {
            // Logs around the base call; the constructor passes false here, which keeps this form
            // hidden.
            WriteGloablLogParam wlp = new WriteGloablLogParam("frm_FirstMain().SetVisibleCore");
            GlobalLogHelper.WriteGloablLog(wlp, NowGlobalLogState.Info, "SetVisibleCore开始");
            base.SetVisibleCore(value);
            GlobalLogHelper.WriteGloablLog(wlp, NowGlobalLogState.Error, "SetVisibleCore结束");
        }

        /// <summary>
        /// 更新服务器时间
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AutoSyncSerciceTime_Tick(object sender, EventArgs e)
        {
            // Every 60000 ms the local clock is replaced with server time under the same lock. Any
            // exception from GetDateTime is swallowed, so globalDateTime keeps advancing on the
            // ten-second ticks until a later sync succeeds.
            try
            {
                lock (globalDateTimeChange)
                {
                    AppConfigData.globalDateTime = OTSGetConfigData.GetDateTime();
                }
            }
            catch
            {
            }
        }

    }
}
