using JaltaVio.OTSClient.Model.App.AppModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace JaltaVio.OTSClient.OTSControls.frm_FirstRunTimeCheckControls
{
    /// <summary>
    /// 环境检测界面的一个检测项：图标、标题、详细说明、检测状态图标
    /// </summary>
    public class control_checkItem : UserControl
    {
        private CheckItemInfo checkInfo;
        private PictureBox pic_checkIcon;
        private PictureBox pic_checkState;
        private Label lab_checkTitle;
        private Label lab_checkDetial;

        public control_checkItem()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.pic_checkIcon = new PictureBox();
            this.pic_checkState = new PictureBox();
            this.lab_checkTitle = new Label();
            this.lab_checkDetial = new Label();
            this.SuspendLayout();
            // 
            // pic_checkIcon
            // 
            this.pic_checkIcon.BackgroundImageLayout = ImageLayout.Stretch;
            this.pic_checkIcon.Location = new Point(20, 14);
            this.pic_checkIcon.Name = "pic_checkIcon";
            this.pic_checkIcon.Size = new Size(32, 32);
            // 
            // lab_checkTitle
            // 
            this.lab_checkTitle.AutoSize = true;
            this.lab_checkTitle.Font = new Font("黑体", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.lab_checkTitle.ForeColor = Color.FromArgb(64, 64, 64);
            this.lab_checkTitle.Location = new Point(70, 10);
            this.lab_checkTitle.Name = "lab_checkTitle";
            // 
            // lab_checkDetial
            // 
            this.lab_checkDetial.AutoSize = true;
            this.lab_checkDetial.ForeColor = Color.DimGray;
            this.lab_checkDetial.Location = new Point(70, 34);
            this.lab_checkDetial.Name = "lab_checkDetial";
            // 
            // pic_checkState
            // 
            this.pic_checkState.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.pic_checkState.BackgroundImageLayout = ImageLayout.Stretch;
            this.pic_checkState.Location = new Point(560, 22);
            this.pic_checkState.Name = "pic_checkState";
            this.pic_checkState.Size = new Size(16, 16);
            // 
            // control_checkItem
            // 
            this.BackColor = Color.White;
            this.Controls.Add(this.pic_checkIcon);
            this.Controls.Add(this.lab_checkTitle);
            this.Controls.Add(this.lab_checkDetial);
            this.Controls.Add(this.pic_checkState);
            this.Name = "control_checkItem";
            this.Size = new Size(600, 60);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// 检测项信息，设置后刷新显示
        /// </summary>
        public CheckItemInfo CheckInfo
        {
            get { return checkInfo; }
            set
            {
                checkInfo = value;
                if (checkInfo == null) return;
                pic_checkIcon.BackgroundImage = checkInfo.checkIcon;
                pic_checkState.BackgroundImage = checkInfo.checkStateIcon;
                lab_checkTitle.Text = checkInfo.checkTitle;
                lab_checkDetial.Text = checkInfo.checkDetialList == null ? "" : string.Join("\r\n", checkInfo.checkDetialList.Select(p => p.des));
                Height = lab_checkDetial.Top + lab_checkDetial.PreferredHeight + 14;
            }
        }

        /// <summary>
        /// 按外部容器大小设置检测项宽度
        /// </summary>
        public void setOutSize(Size outSize)
        {
            Width = outSize.Width * 95 / 100;
        }
    }
}
