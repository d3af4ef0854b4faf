/*
 * Draws a custom vertical scroll bar and keeps it in step with a Panel's native vertical scroll
 * state. Slider height and position come from the panel's SCROLLINFO, scaled onto the track
 * between the two arrow boxes. Arrow clicks, held arrows and drags move the slider in StepHeight
 * pixels and then map its offset back to a scroll position that SetControlScrollLocation pushes to
 * the panel. Held arrows and drags run background threads that loop on a flag and post every UI
 * change with BeginInvoke; the matching MouseUp clears the flag and joins the thread.
 * HandleCreated sets provisional sizes, then Load syncs with the panel and hooks its wheel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using System.Timers;

namespace JaltaVio.OTSClient.OTSControls.Common
{
    [ToolboxBitmap(typeof(VScrollBar))]
    public partial class control_PanelVScrollBar : UserControl
    {
        public control_PanelVScrollBar()
        {
            InitializeComponent();
        }

        #region Property

        /// <summary>
        /// Sense is the reciprocal of mSense, which scales the panel font height into StepHeight,
        /// the pixels per step. The default mSense of 0.2 reads back as 5. Setting 10 gives mSense
        /// 0.1, and with a 12-pixel font StepHeight becomes 1.2, which the movers truncate to 1
        /// pixel, so a larger Sense means finer steps.
        /// </summary>
        [Browsable(true)]
        [Localizable(true)]
        [Category("Appearance")]
        [DefaultValue(null)]
        [Description("1到20之间")]
        public double Sense
        {
            get
            {
                return 1 / mSense;
            }
            set
            {
                mSense = 1 / value;
                StepHeight = SPanel.Font.Height * mSense;
            }
        }
        /// <summary>
        /// Lower limit for the computed slider height in SlidebarHeight; it defaults to 30.
        /// </summary>
        [Browsable(true)]
        [Localizable(true)]
        [Category("Appearance")]
        [DefaultValue(null)]
        [Description("滑动条最短长度")]
        public int MinSlideBarLenght
        {
            get
            {
                return MinHeight;
            }
            set
            {
                MinHeight = value;
            }
        }
        /// <summary>
        /// Replaces the panel whose scroll state is read and driven. The designer creates a
        /// placeholder panel that InitializeComponent never adds to Controls. Assign the real panel
        /// before Load, because Load hooks MouseWheel only on the panel current at that moment.
        /// </summary>
        [Browsable(true)]
        [Localizable(true)]
        [Category("Appearance")]
        [DefaultValue(null)]
        [Description("要滚动的Panel")]
        public Panel Panel
        {
            get
            {
                return SPanel;
            }
            set
            {
                SPanel = value;
            }
        }
        /// <summary>
        /// Only visibility changes; the slider math still subtracts both arrow heights from the
        /// track.
        /// </summary>
        [Browsable(true)]
        [Localizable(true)]
        [Category("Appearance")]
        [DefaultValue(true)]
        [Description("设置上下滚动剪头是否显示")]
        public bool IsShowUpDownButton
        {
            get
            {
                return this.upArrow.Visible;
            }
            set
            {
                this.upArrow.Visible = value;
                this.downArrow.Visible = value;
            }
        }
        private bool _IsRoundSlideBar;
        [Browsable(true)]
        [Localizable(true)]
        [Category("Appearance")]
        [DefaultValue(false)]
        [Description("是否是圆角滑块")]
        public bool IsRoundSlideBar
        {
            get 
            { 
                return this._IsRoundSlideBar; 
            }
            set
            {
                this._IsRoundSlideBar = value;
            }
        }
        private Color _DefaultColor;
        /// <summary>
        /// The resting slider color. The setter paints it at once, and Load, MouseEnter on the
        /// control and MouseLeave on the slider apply it again.
        /// </summary>
        [Browsable(true)]
        [Localizable(true)]
        [Category("Appearance")]
        [DefaultValue(null)]
        public Color DefaultColor
        {
            get
            {
                return _DefaultColor;
            }
            set
            {
                this._DefaultColor = value;
                SlideBar.BackColor = value;
            }
        }
        private Color wakedColor = Color.FromArgb(158, 158, 158);
        [Browsable(true)]
        [Localizable(true)]
        [Category("Appearance")]
        [DefaultValue(null)]
        public Color WakedColor
        {
            get
            {
                return wakedColor;
            }
            set
            {
                wakedColor = value;
            }
        }
        /// <summary>
        /// Applied while the slider is pressed; SlideBar_MouseUp switches to EnterColor.
        /// </summary>
        private Color pressedColor = Color.FromArgb(239, 235, 239);
        [Browsable(true)]
        [Localizable(true)]
        [Category("Appearance")]
        [DefaultValue(null)]
        [Description("滑动条被按下的颜色")]
        public Color PressedColor
        {
            get
            {
                return pressedColor;
            }
            set
            {
                pressedColor = value;
            }
        }
        private Color enterColor = Color.FromArgb(158, 158, 158);
        [Browsable(true)]
        [Localizable(true)]
        [Category("Appearance")]
        [DefaultValue(null)]
        [Description("鼠标进入滑动条的颜色")]
        public Color EnterColor
        {
            get
            {
                return enterColor;
            }
            set
            {
                enterColor = value;
            }
        }
        /// <summary>
        /// Each arrow has three images: wake at rest (also set in This_Created), enter while
        /// hovered and after a release, and pressed while held. A null image leaves only the arrow
        /// box's back color showing.
        /// </summary>
        private Image upWakeImage = null;
        [Browsable(true)]
        [Localizable(true)]
        [Category("Appearance")]
        [DefaultValue("上箭头的睡眠图标")]
        public Image UpWakeImage
        {
            get
            {
                return upWakeImage;
            }
            set
            {
                upWakeImage = value;
            }
        }
        private Image upEnterImage = null;
        [Browsable(true)]
        [Localizable(true)]
        [Category("Appearance")]
        [DefaultValue("上箭头的睡眠图标")]
        public Image UpEnterImage
        {
            get
            {
                return upEnterImage;
            }
            set
            {
                upEnterImage = value;
            }
        }
        private Image upPressedImage = null;
        [Browsable(true)]
        [Localizable(true)]
        [Category("Appearance")]
        [DefaultValue("上箭头的激活图标")]
        public Image UpPressedImage
        {
            get
            {
                return upPressedImage;
            }
            set
            {
                upPressedImage = value;
            }
        }
        private Image downWakeImage = null;
        [Browsable(true)]
        [Localizable(true)]
        [Category("Appearance")]
        [DefaultValue("下箭头的睡眠图标")]
        public Image DownWakeImage
        {
            get
            {
                return downWakeImage;
            }
            set
            {
                downWakeImage = value;
            }
        }
        private Image downEnterImage = null;
        [Browsable(true)]
        [Localizable(true)]
        [Category("Appearance")]
        [DefaultValue("下箭头的唤醒图标")]
        public Image DownEnterImage
        {
            get
            {
                return downEnterImage;
            }
            set
            {
                downEnterImage = value;
            }
        }
        private Image downPressedImage = null;
        [Browsable(true)]
        [Localizable(true)]
        [Category("Appearance")]
        [DefaultValue("下箭头的激活图标")]
        public Image DownPressedImage
        {
            get
            {
                return downPressedImage;
            }
            set
            {
                downPressedImage = value;
            }
        }
        #endregion

        #region Event
        /// <summary>
        /// The process to do when creating control
        /// </summary>
        private void This_Created( object sender, EventArgs e )
        {
            // Runs on HandleCreated, before Load. The slider gets the full control width, a
            // provisional 40-pixel height and the control's back color until Load recomputes it.
            // StepHeight is taken from the panel font, for example 12 × 0.2 = 2.4, and lines
            // counts whole font rows in the panel, for example 240 / 12 = 20.
            SlideBar.Size = new Size( this.Width, 40 );
            SlideBar.BackColor = this.BackColor;
            StepHeight = SPanel.Font.Height * mSense;
            lines = SPanel.Height / SPanel.Font.Height;
            upArrow.Image = upWakeImage;
            downArrow.Image = downWakeImage;
        }
        /// <summary>
        /// The info of scroll
        /// </summary>
        private Win32ApiPanel.SCROLLINFO ScrollInfo
        {
            get
            {
                Win32ApiPanel.SCROLLINFO si = new Win32ApiPanel.SCROLLINFO();
                // GetScrollInfo needs cbSize filled in before the query.
                si.cbSize = (uint)Marshal.SizeOf( si );
                // SIF_RANGE | SIF_PAGE | SIF_POS | SIF_DISABLENOSCROLL | SIF_TRACKPOS
                si.fMask = 0x1F;
                // Every read queries the panel handle again, so each use sees the current scroll
                // state. Reading Handle creates the panel's handle if it does not exist yet.
                Win32ApiPanel.GetScrollInfo( SPanel.Handle, (int)Win32ApiPanel.ScrollBarDirection.SB_VERT, ref si );
                return si;
            }
        }
        /// <summary>
        /// The height of slidebar
        /// </summary>
        private int SlidebarHeight()
        {
            Win32ApiPanel.SCROLLINFO si = ScrollInfo;

            int nMax = si.nMax;
            int nMin = si.nMin;
            int nPage = (int)si.nPage;
            // The page's share of the whole range is applied to the track between the arrows,
            // using integer division. Example: nMin 0, nMax 399, nPage 100 and height 289 with
            // 14-pixel arrows gives 100 × 261 / 400 = 65. With nPage 10 the result would be 6,
            // raised to MinHeight 30.
            int slidebarHeight = nPage * ( this.Height - upArrow.Height - downArrow.Height ) / ( nMax - nMin + 1 );
            if ( slidebarHeight < MinHeight )
            {
                slidebarHeight = MinHeight;
            }
            return slidebarHeight;
        }
        /// <summary>
        /// Location of slidebar
        /// </summary>
        private int SlidebarPosY()
        {
            Win32ApiPanel.SCROLLINFO si = ScrollInfo;

            int nPos = si.nTrackPos;
            int nMax = si.nMax;
            int nMin = si.nMin;
            int nPage = (int)si.nPage;
            // Free travel in pixels, the track minus the slider: 261 − 65 = 196 in the example
            // above.
            int listCount = this.Height - upArrow.Height - downArrow.Height - SlidebarHeight();
            int slidebarPosY = 0;
            // The scrollable span nMax − nMin + 1 − nPage maps onto that travel. With a span of
            // 300 and nTrackPos 150, the top is 196 × 150 / 300 + 14 = 112. When the content fits,
            // the span is not positive and nTrackPos is used directly; at 0 that puts the slider
            // just below the up arrow.
            if ( nMax - nMin + 1 - nPage > 0 )
            {
                slidebarPosY = listCount * nPos / ( nMax - nMin + 1 - nPage ) + upArrow.Height;
            }
            else
            {
                slidebarPosY = listCount * nPos + upArrow.Height;
            }
            return slidebarPosY;
        }
        /// <summary>
        /// Update the info of slidebar
        /// </summary>
        public void UpdateSlidebar()
        {
            // Both values are recomputed from fresh scroll info, and SlidebarPosY calls
            // SlidebarHeight itself. This runs on Load, on mouse entry and after panel wheel
            // events, while the step movers change only the location.
            this.SlideBar.Size = new Size( SlideBar.Width, SlidebarHeight() );
            this.SlideBar.Location = new Point( SlideBar.Location.X, SlidebarPosY() );
        }
        private bool SlideBarFlag = false;
        private bool ScrollBarFlag = false;
        private int SlideBarOpacity = 255;
        private int MinHeight = 30;
        private double mSense = 0.2;
        private void ScrollBar_MouseEnter( object sender, EventArgs e )
        {
            // Entering the control resyncs the slider with the panel's current scroll state and
            // restores DefaultColor.
            SlideBarFlag = true;
            this.UpdateSlidebar();
            this.SlideBar.BackColor = _DefaultColor;
        }
        private void SlideBar_MouseEnter( object sender, EventArgs e )
        {
            ScrollBarFlag = true;
            this.UpdateSlidebar();
            this.SlideBar.BackColor = EnterColor;
        }
        private void SlideBar_MouseLeave( object sender, EventArgs e )
        {
            this.SlideBar.BackColor = _DefaultColor;
        }
        /// <summary>
        /// Screen Y of the pointer at the last applied drag step; the drag loop measures cursor
        /// movement from here.
        /// </summary>
        private int TempCursor;
        /// <summary>
        /// Pixels per slider step. It is 6 until This_Created or the Sense setter derives it from
        /// the panel font.
        /// </summary>
        private double StepHeight = 6;
        private bool slideBarFlog = false;
        private Thread slideBarThread;
        private void SlideBar_MouseDown(object sender, MouseEventArgs e)
        {
            // Starts a background thread that reads the screen cursor in a loop while slideBarFlog
            // is true. Each time the pointer is at least StepHeight past TempCursor, TempCursor
            // advances by one truncated step and a one-step move is posted to the UI thread. A
            // fast drag therefore arrives as several posted steps, not one jump.
            this.SlideBar.BackColor = this.PressedColor;
            TempCursor = Cursor.Position.Y;
            slideBarFlog = true;
            slideBarThread = new Thread(
                new ThreadStart(
                    delegate()
                    {
                        while (slideBarFlog)
                        {
                            if (Cursor.Position.Y > TempCursor)
                            {
                                if (Cursor.Position.Y >= TempCursor + StepHeight)
                                {
                                    TempCursor += (int)StepHeight;
                                    this.BeginInvoke((MethodInvoker)delegate
                                    {
                                        // Moves only if the slider's bottom stays above the down
                                        // arrow. The new top is scaled by rate = scroll span /
                                        // free travel, for example 300 / 196 ≈ 1.53, so a top at
                                        // 112 maps to (112 − 14) × 1.53 = 150, plus 1 on this
                                        // downward path.
                                        if (SlideBar.Location.Y + (int)StepHeight <= this.Height - downArrow.Height - SlideBar.Height)
                                        {
                                            SlideBar.Location = new Point(SlideBar.Location.X, SlideBar.Location.Y + (int)StepHeight);
                                            double rate = (double)this.GetControlScrollLocationMax() / (double)(this.Height - downArrow.Height - upArrow.Height - SlideBar.Height);
                                            this.SetControlScrollLocation(this.ScrollInfo, (int)((SlideBar.Location.Y - upArrow.Height) * rate) + 1);
                                        }
                                    });
                                }
                            }
                            else
                            {
                                if (Cursor.Position.Y <= TempCursor - StepHeight)
                                {
                                    TempCursor -= (int)StepHeight;
                                    this.BeginInvoke((MethodInvoker)delegate
                                    {
                                        // Upward steps stop where another step would overlap the
                                        // up arrow, and no 1 is added here.
                                        if (SlideBar.Location.Y - (int)StepHeight >= upArrow.Height)
                                        {
                                            SlideBar.Location = new Point(SlideBar.Location.X, SlideBar.Location.Y - (int)StepHeight);
                                            double rate = (double)this.GetControlScrollLocationMax() / (double)(this.Height - downArrow.Height - upArrow.Height - SlideBar.Height);
                                            this.SetControlScrollLocation(this.ScrollInfo, (int)((SlideBar.Location.Y - upArrow.Height) * rate));
                                        }
                                    });
                                }
                            }
                        }
                    }
                )
            );
            // A background thread does not keep the process alive at exit while the loop is still
            // running.
            slideBarThread.IsBackground = true;
            slideBarThread.Start();
        }
        private void SetControlScrollLocation( Win32ApiPanel.SCROLLINFO scrollInfo, int pos )
        {
            // The new position is written into the SCROLLINFO just read and set on the panel with
            // redraw. The SB_THUMBTRACK code and the position, cast to short, are then combined by
            // MakeLong and sent as message 0x0115. SetScrollInfo alone only moves the native
            // scroll box and does not scroll the content.
            Win32ApiPanel.SCROLLINFO si = scrollInfo;
            si.nPos = pos;
            Win32ApiPanel.SetScrollInfo( SPanel.Handle, (int)Win32ApiPanel.ScrollBarDirection.SB_VERT, ref si, true );
            // SB_THUMBTRACK
            Int32 wParam = Win32ApiPanel.MakeLong( 5, (short)si.nPos );
            IntPtr ptrWparam = new IntPtr( wParam );
            Win32ApiPanel.SendMessage( SPanel.Handle, (uint)0x0115, ptrWparam, 0 );
        }
        /// <summary>
        /// The largest top position of the page, for example 399 − 0 + 1 − 100 = 300. It is zero or
        /// negative when everything fits.
        /// </summary>
        private int GetControlScrollLocationMax()
        {
            Win32ApiPanel.SCROLLINFO scrollInfo = ScrollInfo;
            int nMax = scrollInfo.nMax;
            int nMin = scrollInfo.nMin;
            int nPage = (int)scrollInfo.nPage;
            int nRes = nMax - nMin + 1 - nPage;
            return nRes;
        }
        private void SlideBar_MouseUp(object sender, MouseEventArgs e)
        {
            // Clearing the flag ends the loop, and Join blocks the UI thread until it does. This
            // returns because the worker only posts with BeginInvoke and never waits on the UI
            // thread. Moves already posted still run after this handler returns.
            this.SlideBar.BackColor = EnterColor;
            slideBarFlog = false;
            slideBarThread.Join();
        }
        private int lines;

        /// <summary>
        /// One step up per click, mapped to a scroll position the same way as a drag. MouseClick
        /// follows MouseUp, so a press-and-hold that already stepped through upArrow_MouseDown gets
        /// one more step here.
        /// </summary>
        private void upArrow_MouseClick(object sender, MouseEventArgs e)
        {
            if (SlideBar.Location.Y - (int)StepHeight >= upArrow.Height)
            {
                SlideBar.Location = new Point(SlideBar.Location.X, SlideBar.Location.Y - (int)StepHeight);
                double rate = (double)this.GetControlScrollLocationMax() / (double)(this.Height - downArrow.Height - upArrow.Height - SlideBar.Height);
                this.SetControlScrollLocation(this.ScrollInfo, (int)((SlideBar.Location.Y - upArrow.Height) * rate));
            }
        }

        /// <summary>
        /// Mirrors upArrow_MouseClick, stopping where the slider's bottom would pass the top of the
        /// down arrow.
        /// </summary>
        private void downArrow_MouseClick(object sender, MouseEventArgs e)
        {
            if (SlideBar.Location.Y + (int)StepHeight <= this.Height - downArrow.Height - SlideBar.Height)
            {
                SlideBar.Location = new Point(SlideBar.Location.X, SlideBar.Location.Y + (int)StepHeight);
                double rate = (double)this.GetControlScrollLocationMax() / (double)(this.Height - downArrow.Height - upArrow.Height - SlideBar.Height);
                this.SetControlScrollLocation(this.ScrollInfo, (int)((SlideBar.Location.Y - upArrow.Height) * rate));
            }
        }
        private bool upArrowFlog = false;
        private Thread upArrowDownThread;
        /// <summary>
        /// The first step is posted right away on press, then one every 50 ms while upArrowFlog is
        /// true. Because each post is a BeginInvoke, the moves run on the UI thread in order.
        /// </summary>
        private void upArrow_MouseDown(object sender, MouseEventArgs e)
        {
            upArrow.Image = upPressedImage;
            upArrowFlog = true;
            upArrowDownThread = new Thread(
                new ThreadStart(
                    delegate()
                    {
                        while (upArrowFlog)
                        {
                            this.BeginInvoke((MethodInvoker)delegate
                            {
                                if (SlideBar.Location.Y - (int)StepHeight >= upArrow.Height)
                                {
                                    SlideBar.Location = new Point(SlideBar.Location.X, SlideBar.Location.Y - (int)StepHeight);
                                    double rate = (double)this.GetControlScrollLocationMax() / (double)(this.Height - downArrow.Height - upArrow.Height - SlideBar.Height);
                                    this.SetControlScrollLocation(this.ScrollInfo, (int)((SlideBar.Location.Y - upArrow.Height) * rate));
                                }
                            });
                            Thread.Sleep(50);
                        }
                    }
                )
            );
            upArrowDownThread.IsBackground = true;
            upArrowDownThread.Start();
        }

        private void upArrow_MouseUp(object sender, MouseEventArgs e)
        {
            // Join waits for at most about one 50 ms sleep before the loop sees the cleared flag.
            upArrow.Image = upEnterImage;
            upArrowFlog = false;
            upArrowDownThread.Join();
        }
        private bool downArrowFlog = false;
        private Thread downArrowDownThread;
        /// <summary>
        /// Mirrors the up-arrow repeat, stepping down every 50 ms until downArrow_MouseUp clears
        /// downArrowFlog.
        /// </summary>
        private void downArrow_MouseDown(object sender, MouseEventArgs e)
        {
            downArrow.Image = downPressedImage;
            downArrowFlog = true;
            downArrowDownThread = new Thread(
                new ThreadStart(
                    delegate()
                    {
                        while (downArrowFlog)
                        {
                            this.BeginInvoke((MethodInvoker)delegate
                            {
                                if (SlideBar.Location.Y + (int)StepHeight <= this.Height - downArrow.Height - SlideBar.Height)
                                {
                                    SlideBar.Location = new Point(SlideBar.Location.X, SlideBar.Location.Y + (int)StepHeight);
                                    double rate = (double)this.GetControlScrollLocationMax() / (double)(this.Height - downArrow.Height - upArrow.Height - SlideBar.Height);
                                    this.SetControlScrollLocation(this.ScrollInfo, (int)((SlideBar.Location.Y - upArrow.Height) * rate));
                                }
                            });
                            Thread.Sleep(50);
                        }
                    }
                )
            );
            downArrowDownThread.IsBackground = true;
            downArrowDownThread.Start();
        }

        private void downArrow_MouseUp(object sender, MouseEventArgs e)
        {
            downArrow.Image = downEnterImage;
            downArrowFlog = false;
            downArrowDownThread.Join();
        }

        /// <summary>
        /// Enter and leave switch between the enter and wake images; MouseDown and MouseUp set the
        /// pressed and enter images.
        /// </summary>
        private void upArrow_MouseEnter(object sender, EventArgs e)
        {
            upArrow.Image = upEnterImage;
        }

        private void upArrow_MouseLeave(object sender, EventArgs e)
        {
            upArrow.Image = upWakeImage;
        }

        private void downArrow_MouseEnter(object sender, EventArgs e)
        {
            downArrow.Image = downEnterImage;
        }

        private void downArrow_MouseLeave(object sender, EventArgs e)
        {
            downArrow.Image = downWakeImage;
        }
        /// <summary>
        /// This initializer runs before the constructor body, so InitializeComponent's placeholder
        /// panel replaces the null.
        /// </summary>
        private Panel SPanel = null;
        private void PanelVScrollBar_MouseHover(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Runs after This_Created. It sizes and places the slider from real scroll info, replacing
        /// the provisional 40-pixel height, applies DefaultColor and hooks the wheel of the panel
        /// current at this moment.
        /// </summary>
        private void PanelVScrollBar_Load(object sender, EventArgs e)
        {
            SlideBarFlag = true;
            this.UpdateSlidebar();
            this.SlideBar.BackColor = _DefaultColor;
            this.Panel.MouseWheel += Panel_MouseWheel;
        }

        private void Panel_MouseWheel(object sender, MouseEventArgs e)
        {
            // Nothing is scrolled here; the handler only re-reads the panel's scroll info so the
            // slider follows it.
            this.UpdateSlidebar();
        }

        #endregion
    }
}
