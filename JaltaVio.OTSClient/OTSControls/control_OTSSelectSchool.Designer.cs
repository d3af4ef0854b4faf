namespace JaltaVio.OTSClient.OTSControls
{
    partial class control_OTSSelectSchool
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.searchSchoolTxt = new System.Windows.Forms.TextBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.spellCodeListPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.searchBtnPic = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.tim_Search = new System.Windows.Forms.Timer(this.components);
            this.control_PanelVScrollBar1 = new JaltaVio.OTSClient.OTSControls.Common.control_PanelVScrollBar();
            this.clearTxtBtn = new JaltaVio.OTSClient.OTSControls.Common.control_ImageButton();
            ((System.ComponentModel.ISupportInitialize)(this.searchBtnPic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.SuspendLayout();
            // 
            // searchSchoolTxt
            // 
            this.searchSchoolTxt.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.searchSchoolTxt.Font = new System.Drawing.Font("黑体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.searchSchoolTxt.Location = new System.Drawing.Point(36, 5);
            this.searchSchoolTxt.Name = "searchSchoolTxt";
            this.searchSchoolTxt.Size = new System.Drawing.Size(225, 22);
            this.searchSchoolTxt.TabIndex = 6;
            this.searchSchoolTxt.TextChanged += new System.EventHandler(this.searchSchoolTxt_TextChanged);
            this.searchSchoolTxt.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.searchSchoolTxt_KeyPress);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoScroll = true;
            this.flowLayoutPanel1.BackColor = System.Drawing.Color.White;
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 42);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Padding = new System.Windows.Forms.Padding(5);
            this.flowLayoutPanel1.Size = new System.Drawing.Size(306, 366);
            this.flowLayoutPanel1.TabIndex = 0;
            this.flowLayoutPanel1.WrapContents = false;
            this.flowLayoutPanel1.Enter += new System.EventHandler(this.flowLayoutPanel1_Enter);
            // 
            // spellCodeListPanel
            // 
            this.spellCodeListPanel.BackColor = System.Drawing.Color.White;
            this.spellCodeListPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.spellCodeListPanel.Location = new System.Drawing.Point(276, 41);
            this.spellCodeListPanel.Margin = new System.Windows.Forms.Padding(0);
            this.spellCodeListPanel.Name = "spellCodeListPanel";
            this.spellCodeListPanel.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.spellCodeListPanel.Size = new System.Drawing.Size(19, 366);
            this.spellCodeListPanel.TabIndex = 7;
            // 
            // searchBtnPic
            // 
            this.searchBtnPic.BackColor = System.Drawing.Color.White;
            this.searchBtnPic.BackgroundImage = global::JaltaVio.OTSClient.Properties.Resources.search;
            this.searchBtnPic.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.searchBtnPic.Location = new System.Drawing.Point(14, 9);
            this.searchBtnPic.Name = "searchBtnPic";
            this.searchBtnPic.Size = new System.Drawing.Size(14, 14);
            this.searchBtnPic.TabIndex = 5;
            this.searchBtnPic.TabStop = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox2.BackgroundImage = global::JaltaVio.OTSClient.Properties.Resources.selectSchoolInsertTxtBorder;
            this.pictureBox2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureBox2.Location = new System.Drawing.Point(0, 0);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(305, 32);
            this.pictureBox2.TabIndex = 4;
            this.pictureBox2.TabStop = false;
            // 
            // tim_Search
            // 
            this.tim_Search.Tick += new System.EventHandler(this.tim_Search_Tick);
            // 
            // control_PanelVScrollBar1
            // 
            this.control_PanelVScrollBar1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.control_PanelVScrollBar1.DefaultColor = System.Drawing.Color.Silver;
            this.control_PanelVScrollBar1.DownEnterImage = null;
            this.control_PanelVScrollBar1.DownPressedImage = null;
            this.control_PanelVScrollBar1.DownWakeImage = null;
            this.control_PanelVScrollBar1.EnterColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.control_PanelVScrollBar1.IsRoundSlideBar = true;
            this.control_PanelVScrollBar1.IsShowUpDownButton = false;
            this.control_PanelVScrollBar1.Location = new System.Drawing.Point(295, 42);
            this.control_PanelVScrollBar1.MinSlideBarLenght = 30;
            this.control_PanelVScrollBar1.Name = "control_PanelVScrollBar1";
            this.control_PanelVScrollBar1.Panel = this.flowLayoutPanel1;
            this.control_PanelVScrollBar1.PressedColor = System.Drawing.Color.Silver;
            this.control_PanelVScrollBar1.Sense = 5D;
            this.control_PanelVScrollBar1.Size = new System.Drawing.Size(10, 366);
            this.control_PanelVScrollBar1.TabIndex = 10;
            this.control_PanelVScrollBar1.UpEnterImage = null;
            this.control_PanelVScrollBar1.UpPressedImage = null;
            this.control_PanelVScrollBar1.UpWakeImage = null;
            this.control_PanelVScrollBar1.WakedColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            // 
            // clearTxtBtn
            // 
            this.clearTxtBtn.BackColor = System.Drawing.Color.Transparent;
            this.clearTxtBtn.Background_Active = null;
            this.clearTxtBtn.Background_Disabled = null;
            this.clearTxtBtn.Background_Hover = global::JaltaVio.OTSClient.Properties.Resources.selectSchoolClearTxtBtnHover;
            this.clearTxtBtn.Background_Normal = global::JaltaVio.OTSClient.Properties.Resources.selectSchoolClearTxtBtnNormal;
            this.clearTxtBtn.BackgroundColor_Active = System.Drawing.Color.Empty;
            this.clearTxtBtn.BackgroundColor_Disabled = System.Drawing.Color.Empty;
            this.clearTxtBtn.BackgroundColor_Hover = System.Drawing.Color.Empty;
            this.clearTxtBtn.BackgroundColor_Normal = System.Drawing.Color.Empty;
            this.clearTxtBtn.BackgroundImage = global::JaltaVio.OTSClient.Properties.Resources.selectSchoolClearTxtBtnNormal;
            this.clearTxtBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.clearTxtBtn.ButtonData = null;
            this.clearTxtBtn.ButtonText = null;
            this.clearTxtBtn.ButtonText_Active = System.Drawing.Color.Empty;
            this.clearTxtBtn.ButtonText_Disabled = System.Drawing.Color.Empty;
            this.clearTxtBtn.ButtonText_Hover = System.Drawing.Color.Empty;
            this.clearTxtBtn.ButtonText_Normal = System.Drawing.Color.Empty;
            this.clearTxtBtn.ButtonTextFont = null;
            this.clearTxtBtn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.clearTxtBtn.IsUseBackgroundColor = false;
            this.clearTxtBtn.Location = new System.Drawing.Point(276, 9);
            this.clearTxtBtn.Name = "clearTxtBtn";
            this.clearTxtBtn.Size = new System.Drawing.Size(14, 14);
            this.clearTxtBtn.TabIndex = 9;
            this.clearTxtBtn.TipTitle = null;
            this.clearTxtBtn.UserSetMode = false;
            // 
            // control_OTSSelectSchool
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.control_PanelVScrollBar1);
            this.Controls.Add(this.clearTxtBtn);
            this.Controls.Add(this.spellCodeListPanel);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.searchSchoolTxt);
            this.Controls.Add(this.searchBtnPic);
            this.Controls.Add(this.pictureBox2);
            this.Name = "control_OTSSelectSchool";
            this.Size = new System.Drawing.Size(306, 410);
            this.Load += new System.EventHandler(this.control_OTSSelectSchool_Load);
            ((System.ComponentModel.ISupportInitialize)(this.searchBtnPic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.PictureBox searchBtnPic;
        private System.Windows.Forms.TextBox searchSchoolTxt;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.FlowLayoutPanel spellCodeListPanel;
        private JaltaVio.OTSClient.OTSControls.Common.control_ImageButton clearTxtBtn;
        private System.Windows.Forms.Timer tim_Search;
        private JaltaVio.OTSClient.OTSControls.Common.control_PanelVScrollBar control_PanelVScrollBar1;
    }
}
