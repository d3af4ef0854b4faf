/*
 * Hosts wb inside panel_body and keeps the form borderless, maximized and topmost over the primary
 * screen, unless it is switched to a movable, normal-size mode. The constructor builds the form
 * and calls SetTop. frm_ClientMain_Load hands the handle captured there to the virtual-desktop
 * check, and StartRunningCheck subscribes to events on ct.rts and ct.rtvc before calling
 * ct.AsyRunning. SetMaximizedWindow and SetNormalWindow switch modes by changing formCanMove,
 * timer_Settop, the LocationChanged/SizeChanged handlers, the screenshot hot key and the keyboard
 * hook together. A System.Timers timer hides whiteScreenVisPanel once
 * AppPageData.isCompleteStartService becomes true.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using JaltaVio.OTSClient.AppCode;
using JaltaVio.OTSClient.AppData;
using JaltaVio.OTSClient.Business.RunTime;
using JaltaVio.OTSClient.Business.VirtualDesktop;
using JaltaVio.OTSClient.CheckTask;
using JaltaVio.OTSClient.OTSControls;
using JaltaVio.OTSClient.OTSControls.BrowserCode;
using JaltaVio.OTSClient.OTSForm;
using JaltaVio.OTSClient.Utils;
using JaltaVio.OTSClient.Utils.Extend;
using JaltaVio.OTSClient.Utils.GlobalLog;
using System.Drawing;
using System.Timers;

namespace JaltaVio.OTSClient
{
    public partial class frm_ClientMain : frm_BaseForm
    {
        /// <summary>
        /// Static, so all instances share it; each StartCheckCloseWhiteScreenLabel call replaces it
        /// with a new timer.
        /// </summary>
        public static System.Timers.Timer timer_whiteScreenLab;

        /// <summary>
        /// webbrowser控件
        /// </summary>
        public control_OTSWebBrowser wb;

        /// <summary>
        /// 检测任务 
        /// </summary>
        public OTSClientTask ct;

        /// <summary>
        /// 虚拟桌面管理
        /// </summary>
        private IVirtualDesktopManager vdm;
        /// <summary>
        /// 本窗体句柄
        /// </summary>
        private IntPtr thisHandle;
        /// <summary>
        /// Used by timer_Settop_Tick to compare the current foreground window with thisHandle.
        /// </summary>
        [DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        private static extern IntPtr GetForegroundWindow();
        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// True means the LocationChanged/SizeChanged pinning handlers count as attached; the two
        /// window-mode methods check and flip it so each transition adds or removes the handlers
        /// once, with no duplicate subscriptions.
        /// </summary>
        private bool setChangeState = true;
        /// <summary>
        /// Read in WndProc: while false, the window-move system command is swallowed, so the form
        /// cannot be dragged.
        /// </summary>
        private bool formCanMove = false;

        public frm_ClientMain()
        {
            WriteGloablLogParam gpm = new WriteGloablLogParam("frm_ClientMain()");
            GlobalLogHelper.WriteGloablLog(gpm, NowGlobalLogState.ExecStart, string.Format("frm_ClientMain()开始加载"), null);
            // Set before InitializeComponent, so the designer's layout is built under DPI scaling
            // rather than the designer's font scaling.
            this.AutoScaleMode = AutoScaleMode.Dpi;
            InitializeComponent();
            //没有跨线程检查
            CheckForIllegalCrossThreadCalls = false;
            // Reading Handle here forces the window handle to be created, so timer_Settop_Tick and
            // frm_ClientMain_Load have a valid value to work with.
            thisHandle = this.Handle;
            formCanMove = false;
            // setFocus must be true before SetTop runs, because SetTop does nothing while it is
            // false.
            setFocus = true;
            panel_debug.Hide();
            SetTop();

            // wb is created in code, not in the designer, and fills panel_body next to
            // whiteScreenVisPanel. VisiableDownloadVCRuntimeLabel brings that panel to the front
            // when it must be seen.
            wb = new control_OTSWebBrowser();
            panel_body.Controls.Add(wb);
            wb.Dock = DockStyle.Fill;
            wb.Focus();
            ImeMode = ImeMode.On;//输入法默认中文输入

            CameraPlayer.isTakePhoto = false;//是否拍照
            GlobalLogHelper.WriteGloablLog(gpm, NowGlobalLogState.ExecEnd, string.Format("frm_ClientMain()运行结束"), null);
        }
        /// <summary>
        /// 设置webbrowser全部
        /// </summary>
        private void Button1_Click(object sender, EventArgs e)
        {
            SetMaximizedWindow();
        }
        /// <summary>
        /// 设置web还原
        /// </summary>

        private void Button2_Click(object sender, EventArgs e)
        {
            SetNormalWindow();
        }
        /// <summary>
        /// Overridden with an empty body, so the base class's activation handling does not run for
        /// this form.
        /// </summary>
        protected override void OnActivated(EventArgs e)
        {

        }
        /// <summary>
        /// 初始化web
        /// </summary>
        public void InitWebBrowser(string url)
        {
            WriteGloablLogParam gpm = new WriteGloablLogParam("frm_ClientMain.InitWebBrowser()");
            GlobalLogHelper.WriteGloablLog(gpm, NowGlobalLogState.ExecStart, string.Format("frm_ClientMain.InitWebBrowser()开始加载"), null);
            // Only forwards to wb, bracketed by start and end log entries, as Navigate and
            // Navigate_aboutblank also do.
            wb.initWebBrowser(url);
            GlobalLogHelper.WriteGloablLog(gpm, NowGlobalLogState.ExecEnd, string.Format("frm_ClientMain.InitWebBrowser()运行结束"), null);
        }

        public void Navigate(string url)
        {
            WriteGloablLogParam gpm = new WriteGloablLogParam("frm_ClientMain.Navigate()");
            GlobalLogHelper.WriteGloablLog(gpm, NowGlobalLogState.ExecStart, string.Format("frm_ClientMain.Navigate()开始加载"), null);
            wb.Navigate(url);
            GlobalLogHelper.WriteGloablLog(gpm, NowGlobalLogState.ExecEnd, string.Format("frm_ClientMain.Navigate()运行结束"), null);
        }

        public void Navigate_aboutblank()
        {
            WriteGloablLogParam gpm = new WriteGloablLogParam("frm_ClientMain.Navigate_aboutblank()");
            GlobalLogHelper.WriteGloablLog(gpm, NowGlobalLogState.ExecStart, string.Format("frm_ClientMain.Navigate_aboutblank()开始加载"), null);
            wb.Navigate("about:blank");
            GlobalLogHelper.WriteGloablLog(gpm, NowGlobalLogState.ExecEnd, string.Format("frm_ClientMain.Navigate_aboutblank()运行结束"), null);

        }
        /// <summary>
        /// 开始检测任务
        /// </summary>
        public void StartRunningCheck()
        {
            // The handlers are attached before ct.AsyRunning starts, so events raised once it runs
            // reach this form. Calling this method twice would attach each handler twice.
            WriteGloablLogParam gpm = new WriteGloablLogParam("frm_ClientMain.StartRunningCheck()");
            GlobalLogHelper.WriteGloablLog(gpm, NowGlobalLogState.ExecStart, string.Format("frm_ClientMain.StartRunningCheck()开始加载"), null);
            //多个主屏事件
            ct.rts.HasPrimaryScreen += Rts_HasPrimaryScreen;
            //获取屏幕分辨率
            ct.rts.GetScreenSizeH += Rts_ContrastScreenSize;

            this.Visible = true;
            // Maximizing here raises SizeChanged, which reaches frm_ClientMain_SizeChanged only if
            // SetMaximizedWindow has attached it.
            WindowState = FormWindowState.Maximized;
            ct.rtvc.RestartCamera += Rtvc_RestartCamera;//重启摄像头

            ct.AsyRunning();
            GlobalLogHelper.WriteGloablLog(gpm, NowGlobalLogState.ExecEnd, string.Format("frm_ClientMain.StartRunningCheck()运行结束"), null);
        }

        private void Rtvc_RestartCamera()
        {
            WriteGloablLogParam gpm = new WriteGloablLogParam("frm_ClientMain.Rtvc_RestartCamera()");
            GlobalLogHelper.WriteGloablLog(gpm, NowGlobalLogState.ExecStart, string.Format("frm_ClientMain.Rtvc_RestartCamera()开始加载"), null);
            // Searches wb's whole control tree (searchAllChildren is true) by control name and
            // logs the array it finds.
            Control[] con = wb.Controls.Find("control_OTSCameraPlayer1", true);
            GlobalLogHelper.WriteGloablLog(gpm, NowGlobalLogState.ExecUnderway, string.Format("con"), null, new GlobalLogParamModel("con", con));
            if (con.Count() > 0)
            {
            }
            GlobalLogHelper.WriteGloablLog(gpm, NowGlobalLogState.ExecEnd, string.Format("frm_ClientMain.Rtvc_RestartCamera()运行结束"), null);
        }

        private void Rts_HasPrimaryScreen()
        {
            WriteGloablLogParam gpm = new WriteGloablLogParam("frm_ClientMain.Rts_HasPrimaryScreen()");
            GlobalLogHelper.WriteGloablLog(gpm, NowGlobalLogState.ExecStart, string.Format("frm_ClientMain.Rts_HasPrimaryScreen()开始加载"), null);
            // The work is posted to the form's UI thread, so the cover forms are created there.
            // The end log entry below is written before that posted work runs.
            this.BeginInvoke(new Action(() =>
            {
                int x = this.Location.X;
                int y = this.Location.Y;
                var startPoint = new Point(x, y);
                // The screen holding the form's top-left corner is treated as the current screen.
                // Every other screen gets a black cover, including the primary screen if the form
                // sits on a secondary one.
                var curSc = Screen.FromPoint(startPoint);
                foreach (var item in Screen.AllScreens)
                {
                    if (item.Bounds != curSc.Bounds)
                    {
                        PrimaryScreenBlack(item);
                    }
                }
            }));
            GlobalLogHelper.WriteGloablLog(gpm, NowGlobalLogState.ExecEnd, string.Format("frm_ClientMain.Rts_HasPrimaryScreen()运行结束"), null);
        }

        public void PrimaryScreenBlack(Screen sc)
        {
            WriteGloablLogParam gpm = new WriteGloablLogParam("frm_ClientMain.PrimaryScreenBlack()");
            GlobalLogHelper.WriteGloablLog(gpm, NowGlobalLogState.ExecStart, string.Format("frm_ClientMain.PrimaryScreenBlack()开始加载"), null, new GlobalLogParamModel("sc", sc));
            // AppDataTemp.frmblak keeps only the most recently created cover; covers made by
            // earlier calls stay shown but are no longer referenced there.
            AppDataTemp.frmblak = new Form();
            // The screen's device name is stored as the form name so Frmblak_LocationChanged can
            // match the cover back to its screen.
            AppDataTemp.frmblak.Name = sc.DeviceName;
            AppDataTemp.frmblak.LocationChanged += Frmblak_LocationChanged;
            AppDataTemp.frmblak.BackColor = Color.Black;
            // The location is set with StartPosition Manual and then maximized, so the cover fills
            // the screen whose origin it starts on.
            AppDataTemp.frmblak.Location = sc.Bounds.Location;
            AppDataTemp.frmblak.StartPosition = FormStartPosition.Manual;
            AppDataTemp.frmblak.FormBorderStyle = FormBorderStyle.None;
            AppDataTemp.frmblak.TopMost = true;
            AppDataTemp.frmblak.TopLevel = true;
            AppDataTemp.frmblak.WindowState = FormWindowState.Maximized;
            AppDataTemp.frmblak.ShowIcon = false;
            AppDataTemp.frmblak.ShowInTaskbar = false;
            GlobalLogHelper.WriteGloablLog(gpm, NowGlobalLogState.ExecEnd, string.Format("frm_ClientMain.PrimaryScreenBlack()结束运行"), null);
            AppDataTemp.frmblak.Show();
        }

        private void Rts_ContrastScreenSize()
        {
            WriteGloablLogParam gpm = new WriteGloablLogParam("frm_ClientMain.Rts_HasPrimaryScreen()");
            GlobalLogHelper.WriteGloablLog(gpm, NowGlobalLogState.ExecStart, string.Format("frm_ClientMain.Rts_HasPrimaryScreen()开始加载"), null);
            // Runs on the UI thread and only sets AppDataTemp.isScreenSizeError. For example, a
            // 1366x768 form on a 1920x1080 primary screen sets it to true; the form must match or
            // exceed both dimensions for false.
            this.BeginInvoke(new Action(() =>
            {
                var ww = this.Width;
                var hh = this.Height;
                var dw = Screen.PrimaryScreen.Bounds.Width;
                var dh = Screen.PrimaryScreen.Bounds.Height;
                if (ww < dw || hh < dh)
                {
                    AppDataTemp.isScreenSizeError = true;
                }
                else
                {
                    AppDataTemp.isScreenSizeError = false;
                }
            }));
            GlobalLogHelper.WriteGloablLog(gpm, NowGlobalLogState.ExecEnd, string.Format("frm_ClientMain.Rts_HasPrimaryScreen()运行结束"), null);
        }

        private void Frmblak_LocationChanged(object sender, EventArgs e)
        {
            if (sender == null) return;
            var fom = sender as System.Windows.Forms.Form;
            // Only non-primary screens are candidates, so any cover whose Name is not the device
            // name of a current secondary screen closes when its location changes. This includes a
            // cover placed on the primary screen and one whose screen has been unplugged.
            var sclist = Screen.AllScreens.Where(p => !p.Primary).ToList();
            if (sclist != null)
            {
                var curSc = sclist.FirstOrDefault(t => t.DeviceName == fom.Name);
                if (curSc == null)
                {
                    fom.Close();
                }
            }
        }

        private void frm_ClientMain_Load(object sender, EventArgs e)
        {
            //调取虚拟桌面线程
            RunTimeVirtualDesktop.StartCheckVirtualDesktop(thisHandle);

            // Copies WebBrowserJsFunction.otsMessage into CommonFun.otsMessage at load time, so
            // later changes to the source field are not picked up here.
            CommonFun.otsMessage = WebBrowserJsFunction.otsMessage;
        }


        public const int WM_SYSCOMMAND = 0x112;
        public const int SC_MOVE = 0xF012;
        protected override void WndProc(ref Message m)
        {
            // Only the system command whose WParam equals SC_MOVE is filtered, and only while
            // formCanMove is false. All other messages are passed to h.ProcessHotKey and then to
            // the base handler.
            if (m.Msg == WM_SYSCOMMAND)
            {
                if ((int)m.WParam == SC_MOVE)
                {
                    if (!formCanMove) return;
                }
            }
            h.ProcessHotKey(m);
            base.WndProc(ref m);
        }

        Utils.HotKeys h = new Utils.HotKeys();

        /// <summary>
        /// 设置全屏
        /// </summary>
        public void SetMaximizedWindow()
        {
            // The screenshot hot key is available only in normal mode, so it is unregistered
            // before going full screen.
            UnRegistScreenshotHotKey();
            formCanMove = false;
            timer_Settop.Start();
            // Re-attaches the pinning handlers only when SetNormalWindow removed them, which keeps
            // one subscription per handler.
            if (!setChangeState)
            {
                this.LocationChanged += Frm_ClientMain_LocationChanged;
                this.SizeChanged += frm_ClientMain_SizeChanged;
                RemoveControlMove(new Control[] { panel_title });
                setChangeState = true;
            }
            panel_title.Hide();
            WindowState = FormWindowState.Maximized;
            SetTop();
            // Hook start and the clipboard flag are paired with HookStop and IsClearClipboard =
            // false in SetNormalWindow.
            RunTimeHotKey.HookStart();

            CheckList.IsClearClipboard = true;
        }
        /// <summary>
        /// 设置窗体为一般
        /// </summary>
        public void SetNormalWindow()
        {
            formCanMove = true;
            // Stopping timer_Settop keeps the one-second SetTop tick from pulling the window back
            // to full screen while in normal mode.
            timer_Settop.Stop();
            panel_title.Show();
            if (setChangeState)
            {
                this.SizeChanged -= frm_ClientMain_SizeChanged;
                this.LocationChanged -= Frm_ClientMain_LocationChanged;
                ControlMove(new Control[] { panel_title });
                setChangeState = false;
            }
            WindowState = FormWindowState.Normal;
            // The size comes from the primary screen captured when the form was built, not from
            // the screen the form is on now.
            var barea = _primaryScreen.Bounds.Size;
            try
            {
                // Height is the screen height divided by 1.66 and rounded up, and width is 0.49 of
                // that height rounded up. For 1080 pixels: 1080/1.66 = 650.6 gives 651, and
                // 0.49*651 = 318.99 gives 319. Any failure falls back to 320x650.
                var d = (decimal)barea.Height / 1.66m;
                Height = Math.Ceiling(d).ToInt();
                Width = Math.Ceiling(0.49 * Height).ToInt();
                // Keeps at least 20 pixels of room around lab_title in the title bar that is shown
                // in this mode.
                if (panel_title.Height < lab_title.Height + 20)
                {
                    panel_title.Height = lab_title.Height + 20;
                }
            }
            catch
            {
                Width = 320;
                Height = 650;
            }

            Left = 20;
            Top = 20;
            RegistScreenshotHotKey();
            RunTimeHotKey.HookStop();
            CheckList.IsClearClipboard = false;

        }

        /// <summary>
        /// 注册截图热键
        /// </summary>
        public void RegistScreenshotHotKey()
        {
            try
            {
                // Registers on this window's handle with modifier value 4 and E; failures are
                // swallowed, so the form goes on without the hot key.
                h.Regist(this.Handle, 4, Keys.E, CallBack);
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// 取消截图热键
        /// </summary>
        public void UnRegistScreenshotHotKey()
        {
            try
            {
                h.UnRegist(this.Handle, CallBack);
            }
            catch
            {

            }
        }

        /// <summary>
        /// 热键事件
        /// </summary>
        public void CallBack()
        {
            // Invoked for the registered hot key and only forwards to
            // WebBrowserJsFunction.screenshotJs.
            WebBrowserJsFunction.screenshotJs();
        }



        /// <summary>
        /// Reads the protected Events list of p_Control through reflection and looks up the key
        /// stored in a non-public static Form field named p_EventName. It returns that event's
        /// handlers, or null if the property, field or handler is missing.
        /// </summary>
        public Delegate[] GetObjectEventList(Form p_Control, string p_EventName)
        {
            System.Reflection.PropertyInfo _PropInfo = p_Control.GetType().GetProperty("Events", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            if (_PropInfo != null)
            {
                object _Obj = _PropInfo.GetValue(p_Control, null);
                if (_Obj != null && _Obj is System.ComponentModel.EventHandlerList)
                {
                    System.ComponentModel.EventHandlerList _Controls = (System.ComponentModel.EventHandlerList)_Obj;
                    System.Reflection.FieldInfo[] _List = typeof(System.Windows.Forms.Form).GetFields();
                    System.Reflection.FieldInfo _Info = typeof(System.Windows.Forms.Form).GetField(p_EventName, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
                    if (_Info == null) return null;
                    Delegate method = _Controls[_Info.GetValue(p_Control)];
                    if (method == null) return null;
                    return method.GetInvocationList();
                }
            }
            return null;
        }

        /// <summary>
        /// Captured once when the form is constructed; SetTop, SetNormalWindow and the pinning
        /// handlers all size the form from it.
        /// </summary>
        Screen _primaryScreen = Screen.AllScreens.FirstOrDefault(p => p.Primary);
        public bool setFocus = false;
        /// <summary>
        /// 设置界面位置
        /// </summary>
        private void SetTop()
        {
            // Pins the form over the whole primary screen with no border, title bar or control
            // box, and makes it topmost. timer_Settop_Tick repeats this whenever another window
            // takes the foreground.
            if (setFocus)
            {
                panel_title.Hide();
                FormBorderStyle = FormBorderStyle.None;
                Location = _primaryScreen.Bounds.Location;
                Size = _primaryScreen.Bounds.Size;

                Focus();
                TopMost = true;
                TopLevel = true;
                WindowState = FormWindowState.Maximized;
                Dock = DockStyle.Fill;
                MinimizeBox = false;
                MaximizeBox = false;
                ControlBox = false;
            }
        }
        Guid mainGuid = Guid.Empty;


        private void Frm_ClientMain_LocationChanged(object sender, EventArgs e)
        {
            // Any move while these handlers are attached snaps the form back to the primary
            // screen's origin and size.
            Location = _primaryScreen.Bounds.Location;
            Size = _primaryScreen.Bounds.Size;
            Dock = DockStyle.Fill;
            WindowState = FormWindowState.Maximized;
        }

        /// <summary>
        /// 设置调试界面
        /// </summary>
        private void SetDebugTop()
        {
            FormBorderStyle = FormBorderStyle.Sizable;
            // Uses the working area rather than full bounds and keeps a sizable border with the
            // min and max boxes enabled.
            Size = _primaryScreen.WorkingArea.Size;
            panel_title.Hide();
            MinimizeBox = true;
            MaximizeBox = true;
            WindowState = FormWindowState.Maximized;
            ControlBox = false;
        }
        private void timer_Settop_Tick(object sender, EventArgs e)
        {
            // Hidden forms are skipped; otherwise the form is re-pinned each second that some
            // other window is in the foreground.
            if (Visible)
            {
                if (thisHandle != GetForegroundWindow())
                {
                    SetTop();
                }
            }

        }
        private void frm_ClientMain_SizeChanged(object sender, EventArgs e)
        {
            Dock = DockStyle.Fill;
            WindowState = FormWindowState.Maximized;
            Dock = DockStyle.Fill;
            WindowState = FormWindowState.Maximized;
        }
        private void frm_ClientMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Closing this form ends the application through CommonCode.exitApp.
            CommonCode.exitApp("");
        }

        public void VisableFalseDownloadVCRuntimeLabel()
        {
            // Sends the panel behind wb and disables it, reversing VisiableDownloadVCRuntimeLabel.
            whiteScreenVisPanel.SendToBack();
            whiteScreenVisPanel.Visible = false;
            whiteScreenVisPanel.Enabled = false;
        }

        private void downloadVCRuntimeLab_Click(object sender, EventArgs e)
        {
            //根据操作系统区分下载 VC++ x86 和 VC++ x64 安装包，完成安装
            bool is64 = Environment.Is64BitOperatingSystem;
            // The installer matches the operating system's bitness, not the process's bitness. It
            // is opened through explorer.exe, and the client exits right after launching it.
            if (is64)
            {
                System.Diagnostics.Process.Start(@"explorer.exe", "https://downloads.example/Setup/Runtime/vcredist_x64.exe");
            }
            else
            {
                System.Diagnostics.Process.Start(@"explorer.exe", "https://downloads.example/Setup/Runtime/vcredist_x86.exe");
            }
            CommonCode.exitApp("");
        }

        public void StartCheckCloseWhiteScreenLabel()
        {
            // Elapsed fires every second on a thread-pool thread until
            // StopCheckCloseWhiteScreenLabel stops it. The panel is hidden again on every tick
            // after the start flag turns true.
            timer_whiteScreenLab = new System.Timers.Timer();
            timer_whiteScreenLab.Interval = 1000;
            timer_whiteScreenLab.Elapsed += new ElapsedEventHandler(Timer_WhiteScreenLab_Elapsed);
            timer_whiteScreenLab.Start();
        }

        public void StopCheckCloseWhiteScreenLabel()
        {
            // Hides the panel only while the timer is running; if the timer was never started or
            // is already stopped, this call changes nothing.
            if (timer_whiteScreenLab != null && timer_whiteScreenLab.Enabled)
            {
                VisableFalseDownloadVCRuntimeLabel();
                timer_whiteScreenLab.Stop();
                timer_whiteScreenLab.Dispose();
            }
        }

        private void Timer_WhiteScreenLab_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                // Exceptions are swallowed, so a failed tick is simply retried on the next one.
                if (AppPageData.isCompleteStartService) VisableFalseDownloadVCRuntimeLabel();
            }
            catch (Exception)
            {
            }
        }

        public void VisiableDownloadVCRuntimeLabel()
        {
            whiteScreenVisPanel.BringToFront();
            whiteScreenVisPanel.Enabled = true;
            whiteScreenVisPanel.Visible = true;
        }

        public void SetWhiteScreenErrorMsgLab(string msg)
        {
            // Fills the empty label under the label1 heading inside whiteScreenVisPanel.
            whiteScreenErrorMsgLab.Text = msg;
        }
    }
}
