namespace JaltaVio.OTSClient.OTSControls
{
    partial class control_OTSSelectSchoolV2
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.searchSchoolTxt = new System.Windows.Forms.TextBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.vScrollBar1 = new System.Windows.Forms.VScrollBar();
            this.spellCodeListPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.searchBtnPic = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.tim_Search = new System.Windows.Forms.Timer(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.clearTxtBtn = new JaltaVio.OTSClient.OTSControls.Common.control_ImageButton();
            ((System.ComponentModel.ISupportInitialize)(this.searchBtnPic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.panel1.SuspendLayout();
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
            this.flowLayoutPanel1.Click += new System.EventHandler(this.flowLayoutPanel1_Click);
            this.flowLayoutPanel1.Enter += new System.EventHandler(this.flowLayoutPanel1_Enter);
            this.flowLayoutPanel1.MouseHover += new System.EventHandler(this.flowLayoutPanel1_MouseHover);
            // 
            // vScrollBar1
            // 
            this.vScrollBar1.Location = new System.Drawing.Point(21, 0);
            this.vScrollBar1.Name = "vScrollBar1";
            this.vScrollBar1.Size = new System.Drawing.Size(12, 366);
            this.vScrollBar1.TabIndex = 0;
            this.vScrollBar1.Scroll += new System.Windows.Forms.ScrollEventHandler(this.vScrollBar1_Scroll);
            // 
            // spellCodeListPanel
            // 
            this.spellCodeListPanel.BackColor = System.Drawing.Color.White;
            this.spellCodeListPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.spellCodeListPanel.Location = new System.Drawing.Point(263, 42);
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
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.vScrollBar1);
            this.panel1.Location = new System.Drawing.Point(272, 42);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(32, 366);
            this.panel1.TabIndex = 0;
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
            // control_OTSSelectSchoolV2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.spellCodeListPanel);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.clearTxtBtn);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.searchSchoolTxt);
            this.Controls.Add(this.searchBtnPic);
            this.Controls.Add(this.pictureBox2);
            this.Name = "control_OTSSelectSchoolV2";
            this.Size = new System.Drawing.Size(306, 410);
            this.Load += new System.EventHandler(this.control_OTSSelectSchool_Load);
            ((System.ComponentModel.ISupportInitialize)(this.searchBtnPic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.PictureBox searchBtnPic;
        private System.Windows.Forms.TextBox searchSchoolTxt;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.FlowLayoutPanel spellCodeListPanel;
        private JaltaVio.OTSClient.OTSControls.Common.control_ImageButton clearTxtBtn;
        private System.Windows.Forms.Timer tim_Search;
        private System.Windows.Forms.VScrollBar vScrollBar1;
        private System.Windows.Forms.Panel panel1;
    }
}
