/*
 * Turns a UserControl into a clickable button whose look follows the mouse. Each state (normal,
 * hover, pressed, disabled) has a text color plus either a background color or a bitmap, and
 * IsUseBackgroundColor chooses which. Load reads ButtonText and ButtonTextFont once, shows the
 * docked label only when there is text, forwards the label's mouse events to the control's own
 * handlers, and applies the normal style. The mouse and Enabled handlers pick a state pair and
 * pass it to a SetButton overload. Clicks on the control or the label come out as ImgButtonClick,
 * with the control as sender.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace JaltaVio.OTSClient.OTSControls.Common
{
    public partial class control_ImageButton : UserControl
    {
        /// <summary>
        /// 图片按钮初始化
        /// </summary>
        public control_ImageButton()
        {
            InitializeComponent();
            // The label fills the whole control, so it stays hidden until Load finds a non-empty
            // ButtonText; when visible it receives the clicks, which is why Load forwards its
            // events.
            this.lab_ButtonText.Visible = false;
        }

        #region 属性

        /// <summary>
        /// 按钮上的文字
        /// </summary>
        public string ButtonText { get; set; }
        /// <summary>
        /// 鼠标移动到按钮上的提示文字
        /// </summary>
        private string _TipTitle;
        /// <summary>
        /// A non-empty value registers the text as the control's tooltip and sets ShowAlways, so
        /// the tip shows even while the form is inactive. A null or empty value only clears
        /// ShowAlways and leaves any earlier text registered.
        /// </summary>
        public string TipTitle {
            get
            {
                return _TipTitle;
            }
            set
            {
                _TipTitle = value;
                if (!string.IsNullOrEmpty(_TipTitle))
                {
                    buttonTip.SetToolTip(this, _TipTitle);
                    buttonTip.ShowAlways = true;
                }
                else {
                    buttonTip.ShowAlways = false;
                }
            }
        }

        /// <summary>
        /// 按钮上的文字的字体
        /// </summary>
        public Font ButtonTextFont { get; set; }

        /// <summary>
        /// 按钮的传值参数
        /// </summary>
        public Object ButtonData { get; set; }

        /// <summary>
        /// 用户设置按钮模式，如果为真按钮样式变化将由用户自己绘制，系统的事件也将被屏蔽
        /// </summary>
        public bool UserSetMode { get; set; }

        /// <summary>
        /// 按钮文字正常颜色
        /// </summary>
        public Color ButtonText_Normal { get; set; }

        /// <summary>
        /// 按钮文字灵敏颜色
        /// </summary>
        public Color ButtonText_Hover { get; set; }

        /// <summary>
        /// 按钮文字激活颜色
        /// </summary>
        public Color ButtonText_Active { get; set; }

        /// <summary>
        /// 按钮文字失效颜色
        /// </summary>
        public Color ButtonText_Disabled { get; set; }

        //====================以文字为按钮模式=====================

        /// <summary>
        /// 以文字为按钮时，使用背景色的模式，是否启用背景色，默认为不启用
        /// </summary>
        public Boolean IsUseBackgroundColor { get; set; } = false;

        /// <summary>
        /// 背景颜色的正常颜色
        /// </summary>
        public Color BackgroundColor_Normal { get; set; }

        /// <summary>
        /// 背景颜色的灵敏颜色
        /// </summary>
        public Color BackgroundColor_Hover { get; set; }

        /// <summary>
        /// 背景颜色的激活颜色
        /// </summary>
        public Color BackgroundColor_Active { get; set; }

        /// <summary>
        /// 背景颜色的失效颜色
        /// </summary>
        public Color BackgroundColor_Disabled { get; set; }

        //====================以文字为按钮模式=====================

        /// <summary>
        /// 按钮的正常背景图
        /// </summary>
        public Bitmap Background_Normal { get; set; }

        /// <summary>
        /// 按钮的灵敏背景图
        /// </summary>
        public Bitmap Background_Hover { get; set; }
        /// <summary>
        /// 按钮的激活状态背景图
        /// </summary>
        public Bitmap Background_Active { get; set; }

        /// <summary>
        /// 按钮的失效背景图
        /// </summary>
        public Bitmap Background_Disabled { get; set; }

        #endregion

        #region 按钮事件

        /// <summary>
        /// 按钮加载
        /// </summary>
        private void control_ImageButton_Load(object sender, EventArgs e)
        {
            //设置按钮文字
            this.InitButtonText();

            //设置背景图
            this.BackgroundImageLayout = ImageLayout.Stretch;

            // IsUseBackgroundColor is read here and at every state change to pick the Color or the
            // Bitmap overload of SetButton. Unset color properties are Color.Empty and unset
            // bitmaps are null.
            if (this.IsUseBackgroundColor)
            {
                this.SetButton(ButtonText_Normal, BackgroundColor_Normal);
            }
            else
            {
                this.SetButton(ButtonText_Normal, Background_Normal);
            }
            // Clicks on the bare control raise ImgButtonClick just as label clicks do.
            this.Click += Lab_ButtonText_Click;
        }

        /// <summary>
        /// 按钮的可用状态发生变化
        /// </summary>
        private void control_ImageButton_EnabledChanged(object sender, EventArgs e)
        {
            // UserSetMode is not checked here. Disabling applies the disabled pair and re-enabling
            // applies the normal pair, even while the pointer is over the button.
            if (!this.Enabled)
            {
                if (this.IsUseBackgroundColor)
                {
                    this.SetButton(ButtonText_Disabled, BackgroundColor_Disabled);
                }
                else {
                    this.SetButton(ButtonText_Disabled, Background_Disabled);
                }
            }
            else {
                if (this.IsUseBackgroundColor)
                {
                    this.SetButton(ButtonText_Normal, BackgroundColor_Normal);
                }
                else {
                    this.SetButton(ButtonText_Normal, Background_Normal);
                }
            }

        }

        /// <summary>
        /// 鼠标按键按下
        /// </summary>
        private void control_ImageButton_MouseDown(object sender, MouseEventArgs e)
        {
            // With UserSetMode true, all four mouse handlers do nothing and the look is left to
            // callers of the public SetButton overloads. A press shows the Active pair; MouseUp
            // returns to Hover, and only MouseLeave goes back to Normal.
            if (!this.UserSetMode)
            {
                if (this.IsUseBackgroundColor)
                {
                    this.SetButton(ButtonText_Active, BackgroundColor_Active);
                }
                else {
                    this.SetButton(ButtonText_Active, Background_Active);
                }
            }
        }

        /// <summary>
        /// 鼠标进入
        /// </summary>
        private void control_ImageButton_MouseEnter(object sender, EventArgs e)
        {

            // For one click inside the button the order is Enter to Hover, Down to Active, Up to
            // Hover, then Leave to Normal.
            if (!this.UserSetMode)
            {
                if(this.IsUseBackgroundColor)
                {
                    this.SetButton(ButtonText_Hover, BackgroundColor_Hover);
                }
                else
                {
                    this.SetButton(ButtonText_Hover, Background_Hover);
                }                
            }
        }

        /// <summary>
        /// 鼠标离开
        /// </summary>
        private void control_ImageButton_MouseLeave(object sender, EventArgs e)
        {
            if (!this.UserSetMode)
            {
                if (this.IsUseBackgroundColor)
                {
                    this.SetButton(ButtonText_Normal, BackgroundColor_Normal);
                }
                else
                {
                    this.SetButton(ButtonText_Normal, Background_Normal);
                }
            }
        }

        /// <summary>
        /// 鼠标按键松开
        /// </summary>
        private void control_ImageButton_MouseUp(object sender, MouseEventArgs e)
        {
            if (!this.UserSetMode)
            {
                if (this.IsUseBackgroundColor)
                {
                    this.SetButton(ButtonText_Hover, BackgroundColor_Hover);
                }
                else
                {
                    this.SetButton(ButtonText_Hover, Background_Hover);
                }
            }
        }

        //====================以文字为按钮模式中的转换按钮为文字并设置颜色、以及切换被背景是按钮图或是背景色从该过程开始IsUseBackgroundColor有效====================

        /// <summary>
        /// 设置按钮
        /// </summary>
        public void SetButton(Color c, Bitmap bg)
        {
            //文字
            this.SetButtonTextColor(c);
            //背景
            this.SetBackground(bg);
        }

        /// <summary>
        /// 设置按钮
        /// </summary>
        public void SetButton(Color c, Color bg)
        {
            //文字
            this.SetButtonTextColor(c);
            //背景
            this.SetBackground(bg);
        }

        #endregion

        #region 方法

        /// <summary>
        /// 初始化按钮文字显示
        /// </summary>
        private void InitButtonText()
        {
            // Runs only from Load, so later changes to ButtonText or ButtonTextFont do not reach
            // the label. With text, the label is shown and its click and mouse events are routed
            // to the same handlers the control uses, because the docked label would otherwise take
            // them.
            if (!string.IsNullOrEmpty(this.ButtonText))
            {
                this.lab_ButtonText.Visible = true;
                // A null font keeps the label's inherited font.
                if (this.ButtonTextFont != null)
                {
                    this.lab_ButtonText.Font = this.ButtonTextFont;
                }
                this.lab_ButtonText.Click += Lab_ButtonText_Click;
                this.lab_ButtonText.Text = this.ButtonText;
                this.lab_ButtonText.MouseDown += new MouseEventHandler(control_ImageButton_MouseDown);
                this.lab_ButtonText.MouseEnter += new EventHandler(control_ImageButton_MouseEnter);
                this.lab_ButtonText.MouseLeave += new EventHandler(control_ImageButton_MouseLeave);
                this.lab_ButtonText.MouseUp += new MouseEventHandler(control_ImageButton_MouseUp);
            }
            else
            {
                // Removing a handler that was never added has no effect. Delegates built from the
                // same method and target compare equal, so these removals match the additions
                // above.
                this.lab_ButtonText.Click -= Lab_ButtonText_Click;
                this.lab_ButtonText.MouseDown -= new MouseEventHandler(control_ImageButton_MouseDown);
                this.lab_ButtonText.MouseEnter -= new EventHandler(control_ImageButton_MouseEnter);
                this.lab_ButtonText.MouseLeave -= new EventHandler(control_ImageButton_MouseLeave);
                this.lab_ButtonText.MouseUp -= new MouseEventHandler(control_ImageButton_MouseUp);
                this.lab_ButtonText.Visible = false;
            }
        }

        /// <summary>
        /// 标签上的文字点击
        /// </summary>
        private void Lab_ButtonText_Click(object sender, EventArgs e)
        {
            // The sender is this control even for label clicks, so subscribers can read ButtonData
            // from it. The null check skips the raise when nothing is subscribed.
            if (ImgButtonClick != null)
                ImgButtonClick(this, e);
        }

        /// <summary>
        /// 设置按钮上的文字颜色
        /// </summary>
        private void SetButtonTextColor(Color c)
        {
            // Without text the label is hidden, so no color is set. Color.Empty makes the label
            // take the control's ForeColor.
            if (!string.IsNullOrEmpty(this.ButtonText))
                lab_ButtonText.ForeColor = c;
        }

        /// <summary>
        /// 设置改按钮为背景色
        /// </summary>
        private void SetBackground(Color bg)
        {
            // Any exception from the BackColor assignment is swallowed and the previous color
            // stays. Color.Empty, from an unset property, makes the control use its parent's back
            // color.
            try
            {
                this.BackColor = bg;
                this.BackgroundImageLayout = ImageLayout.Stretch;
            }

            catch
            {
            }
        }

        /// <summary>
        /// 设置改按钮为背景图
        /// </summary>
        private void SetBackground(Bitmap bg)
        {
            // A null bitmap is ignored, so a state without an image keeps whatever was shown
            // before. For example, with only Background_Normal set, hover and press keep showing
            // the normal image.
            if (bg != null)
            {
                try
                {
                    this.BackgroundImage = bg;
                    this.BackgroundImageLayout = ImageLayout.Stretch;
                }
                catch
                {
                }
            }
        }
        #endregion

        #region 定义点击事件

        /// <summary>
        /// Raised by Lab_ButtonText_Click, carrying the EventArgs of the underlying Click.
        /// </summary>
        public event EventHandler ImgButtonClick;
        #endregion
    }
}
