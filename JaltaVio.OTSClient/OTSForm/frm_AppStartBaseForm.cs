using JaltaVio.OTSClient.AppCode;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace JaltaVio.OTSClient.OTSForm
{
    /// <summary>
    /// 启动界面(选择学校、确认学校、检查版本)的基类：顶部标题区、底部版本信息、圆角边框、拖动
    /// </summary>
    public class frm_AppStartBaseForm : frm_BaseForm
    {
        private const int headHeight = 102;
        private const int footHeight = 28;
        private Form drawBorderForm;
        private uint borderRegion;
        private Panel panel_Head;
        private Panel panel_Foot;
        private PictureBox pic_Close;
        private Label lab_FootVer;

        public frm_AppStartBaseForm()
        {
            InitializeComponent();
            ControlMove(new Control[] { this, panel_Head, panel_Foot, lab_FootVer });
        }

        private void InitializeComponent()
        {
            this.panel_Head = new Panel();
            this.panel_Foot = new Panel();
            this.pic_Close = new PictureBox();
            this.lab_FootVer = new Label();
            this.panel_Head.SuspendLayout();
            this.panel_Foot.SuspendLayout();
            this.SuspendLayout();
            // 
            // pic_Close
            // 
            this.pic_Close.BackColor = Color.Transparent;
            this.pic_Close.BackgroundImage = global::JaltaVio.OTSClient.Properties.Resources.关闭;
            this.pic_Close.BackgroundImageLayout = ImageLayout.Stretch;
            this.pic_Close.Cursor = Cursors.Hand;
            this.pic_Close.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.pic_Close.Location = new Point(336, 10);
            this.pic_Close.Name = "pic_Close";
            this.pic_Close.Size = new Size(14, 14);
            this.pic_Close.Click += new EventHandler(this.pic_Close_Click);
            // 
            // panel_Head
            // 
            this.panel_Head.BackColor = Color.FromArgb(25, 140, 255);
            this.panel_Head.Controls.Add(this.pic_Close);
            this.panel_Head.Dock = DockStyle.Top;
            this.panel_Head.Name = "panel_Head";
            this.panel_Head.Size = new Size(360, headHeight);
            // 
            // lab_FootVer
            // 
            this.lab_FootVer.Dock = DockStyle.Fill;
            this.lab_FootVer.ForeColor = Color.DimGray;
            this.lab_FootVer.Name = "lab_FootVer";
            this.lab_FootVer.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // panel_Foot
            // 
            this.panel_Foot.BackColor = Color.Transparent;
            this.panel_Foot.Controls.Add(this.lab_FootVer);
            this.panel_Foot.Dock = DockStyle.Bottom;
            this.panel_Foot.Name = "panel_Foot";
            this.panel_Foot.Size = new Size(360, footHeight);
            // 
            // frm_AppStartBaseForm
            // 
            this.BackColor = Color.White;
            this.ClientSize = new Size(360, 600);
            this.Controls.Add(this.panel_Foot);
            this.Controls.Add(this.panel_Head);
            this.FormBorderStyle = FormBorderStyle.None;
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.panel_Head.ResumeLayout(false);
            this.panel_Foot.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// 需要绘制边框的窗体
        /// </summary>
        [Browsable(false)]
        public Form DrawBorderForm
        {
            get { return drawBorderForm; }
            set
            {
                if (drawBorderForm != null) drawBorderForm.Paint -= DrawBorderForm_Paint;
                drawBorderForm = value;
                if (drawBorderForm != null) drawBorderForm.Paint += DrawBorderForm_Paint;
            }
        }

        /// <summary>
        /// 窗体圆角半径
        /// </summary>
        public uint SetBorderRegion
        {
            get { return borderRegion; }
            set { borderRegion = value; SetRegion(); }
        }

        /// <summary>
        /// 按住这些控件可拖动窗体
        /// </summary>
        public void FormMove(params Control[] controls)
        {
            ControlMove(controls);
        }

        /// <summary>
        /// 按内容高度设置窗体高度(加上顶部和底部)
        /// </summary>
        public void SetHeight(int height)
        {
            ClientSize = new Size(ClientSize.Width, panel_Head.Height + height + panel_Foot.Height);
        }

        /// <summary>
        /// 底部显示版本信息
        /// </summary>
        public void SetFootVerInfo(string version, string markName)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(() => SetFootVerInfo(version, markName)));
                return;
            }
            lab_FootVer.Text = string.Format("{0} v{1}", markName, version);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            SetRegion();
        }

        private void SetRegion()
        {
            if (borderRegion == 0 || Width <= 0 || Height <= 0) return;
            int d = (int)borderRegion;
            GraphicsPath path = new GraphicsPath();
            path.AddArc(0, 0, d, d, 180, 90);
            path.AddArc(Width - d, 0, d, d, 270, 90);
            path.AddArc(Width - d, Height - d, d, d, 0, 90);
            path.AddArc(0, Height - d, d, d, 90, 90);
            path.CloseFigure();
            Region = new Region(path);
        }

        private void DrawBorderForm_Paint(object sender, PaintEventArgs e)
        {
            Form f = (Form)sender;
            ControlPaint.DrawBorder(e.Graphics, new Rectangle(0, 0, f.Width, f.Height), Color.FromArgb(209, 209, 209), ButtonBorderStyle.Solid);
        }

        private void pic_Close_Click(object sender, EventArgs e)
        {
            CommonCode.exitApp("");
        }
    }
}
