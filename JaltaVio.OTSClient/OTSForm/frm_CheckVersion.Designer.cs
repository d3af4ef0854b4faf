namespace JaltaVio.OTSClient.OTSForm
{
    partial class frm_CheckVersion
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel_Base = new System.Windows.Forms.Panel();
            this.panel_SelectUpdate = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.lab_UpdateTitle = new System.Windows.Forms.Label();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.lab_UpdateNote = new System.Windows.Forms.Label();
            this.panel_UpdateButton = new System.Windows.Forms.Panel();
            this.imgBtn_Update = new JaltaVio.OTSClient.OTSControls.Common.control_ImageButton();
            this.imgBtn_NoUpdate = new JaltaVio.OTSClient.OTSControls.Common.control_ImageButton();
            this.labBtn_PassVer = new System.Windows.Forms.Label();
            this.panel_CheckUpdate = new System.Windows.Forms.Panel();
            this.layPanel_Check = new System.Windows.Forms.TableLayoutPanel();
            this.lab_CheckTitle = new System.Windows.Forms.Label();
            this.lab_CheckTip = new System.Windows.Forms.Label();
            this.tim_showTip = new System.Windows.Forms.Timer(this.components);
            this.panel_Base.SuspendLayout();
            this.panel_SelectUpdate.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.panel_UpdateButton.SuspendLayout();
            this.panel_CheckUpdate.SuspendLayout();
            this.layPanel_Check.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel_Base
            // 
            this.panel_Base.BackColor = System.Drawing.Color.Transparent;
            this.panel_Base.Controls.Add(this.panel_SelectUpdate);
            this.panel_Base.Controls.Add(this.panel_CheckUpdate);
            this.panel_Base.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_Base.Location = new System.Drawing.Point(0, 102);
            this.panel_Base.Name = "panel_Base";
            this.panel_Base.Size = new System.Drawing.Size(360, 470);
            this.panel_Base.TabIndex = 3;
            // 
            // panel_SelectUpdate
            // 
            this.panel_SelectUpdate.Controls.Add(this.panel1);
            this.panel_SelectUpdate.Controls.Add(this.panel_UpdateButton);
            this.panel_SelectUpdate.Location = new System.Drawing.Point(0, 95);
            this.panel_SelectUpdate.Name = "panel_SelectUpdate";
            this.panel_SelectUpdate.Size = new System.Drawing.Size(360, 300);
            this.panel_SelectUpdate.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.tableLayoutPanel1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(360, 151);
            this.panel1.TabIndex = 3;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.lab_UpdateTitle, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 32.45033F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 67.54967F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(360, 151);
            this.tableLayoutPanel1.TabIndex = 4;
            // 
            // lab_UpdateTitle
            // 
            this.lab_UpdateTitle.AutoSize = true;
            this.lab_UpdateTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lab_UpdateTitle.Font = new System.Drawing.Font("黑体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lab_UpdateTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.lab_UpdateTitle.Location = new System.Drawing.Point(3, 0);
            this.lab_UpdateTitle.Margin = new System.Windows.Forms.Padding(3, 0, 3, 5);
            this.lab_UpdateTitle.Name = "lab_UpdateTitle";
            this.lab_UpdateTitle.Size = new System.Drawing.Size(354, 43);
            this.lab_UpdateTitle.TabIndex = 0;
            this.lab_UpdateTitle.Text = "检测到新版本v0.0.0.0";
            this.lab_UpdateTitle.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20.33898F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 79.66102F));
            this.tableLayoutPanel2.Controls.Add(this.lab_UpdateNote, 1, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(3, 51);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(354, 97);
            this.tableLayoutPanel2.TabIndex = 2;
            // 
            // lab_UpdateNote
            // 
            this.lab_UpdateNote.AutoSize = true;
            this.lab_UpdateNote.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lab_UpdateNote.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lab_UpdateNote.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.lab_UpdateNote.Location = new System.Drawing.Point(74, 5);
            this.lab_UpdateNote.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.lab_UpdateNote.Name = "lab_UpdateNote";
            this.lab_UpdateNote.Size = new System.Drawing.Size(277, 87);
            this.lab_UpdateNote.TabIndex = 1;
            // 
            // panel_UpdateButton
            // 
            this.panel_UpdateButton.Controls.Add(this.imgBtn_Update);
            this.panel_UpdateButton.Controls.Add(this.imgBtn_NoUpdate);
            this.panel_UpdateButton.Controls.Add(this.labBtn_PassVer);
            this.panel_UpdateButton.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel_UpdateButton.Location = new System.Drawing.Point(0, 151);
            this.panel_UpdateButton.Name = "panel_UpdateButton";
            this.panel_UpdateButton.Size = new System.Drawing.Size(360, 149);
            this.panel_UpdateButton.TabIndex = 2;
            // 
            // imgBtn_Update
            // 
            this.imgBtn_Update.BackColor = System.Drawing.Color.Transparent;
            this.imgBtn_Update.Background_Active = global::JaltaVio.OTSClient.Properties.Resources.checkUpdate_UPdate_active;
            this.imgBtn_Update.Background_Disabled = null;
            this.imgBtn_Update.Background_Hover = global::JaltaVio.OTSClient.Properties.Resources.checkUpdate_UPdate_hover;
            this.imgBtn_Update.Background_Normal = global::JaltaVio.OTSClient.Properties.Resources.checkUpdate_UPdate_normal;
            this.imgBtn_Update.BackgroundImage = global::JaltaVio.OTSClient.Properties.Resources.checkUpdate_UPdate_normal;
            this.imgBtn_Update.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.imgBtn_Update.ButtonData = null;
            this.imgBtn_Update.ButtonText = null;
            this.imgBtn_Update.ButtonText_Active = System.Drawing.Color.Empty;
            this.imgBtn_Update.ButtonText_Disabled = System.Drawing.Color.Empty;
            this.imgBtn_Update.ButtonText_Hover = System.Drawing.Color.Empty;
            this.imgBtn_Update.ButtonText_Normal = System.Drawing.Color.Empty;
            this.imgBtn_Update.ButtonTextFont = null;
            this.imgBtn_Update.Cursor = System.Windows.Forms.Cursors.Hand;
            this.imgBtn_Update.Location = new System.Drawing.Point(43, 13);
            this.imgBtn_Update.Name = "imgBtn_Update";
            this.imgBtn_Update.Size = new System.Drawing.Size(280, 40);
            this.imgBtn_Update.TabIndex = 1;
            this.imgBtn_Update.TipTitle = null;
            this.imgBtn_Update.UserSetMode = false;
            this.imgBtn_Update.Click += new System.EventHandler(this.imgBtn_Update_Click);
            // 
            // imgBtn_NoUpdate
            // 
            this.imgBtn_NoUpdate.BackColor = System.Drawing.Color.Transparent;
            this.imgBtn_NoUpdate.Background_Active = global::JaltaVio.OTSClient.Properties.Resources.checkUpdate_NoUPdate_active;
            this.imgBtn_NoUpdate.Background_Disabled = null;
            this.imgBtn_NoUpdate.Background_Hover = global::JaltaVio.OTSClient.Properties.Resources.checkUpdate_NoUPdate_hover;
            this.imgBtn_NoUpdate.Background_Normal = global::JaltaVio.OTSClient.Properties.Resources.checkUpdate_NoUPdate_normal;
            this.imgBtn_NoUpdate.BackgroundImage = global::JaltaVio.OTSClient.Properties.Resources.checkUpdate_NoUPdate_normal;
            this.imgBtn_NoUpdate.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.imgBtn_NoUpdate.ButtonData = null;
            this.imgBtn_NoUpdate.ButtonText = null;
            this.imgBtn_NoUpdate.ButtonText_Active = System.Drawing.Color.Empty;
            this.imgBtn_NoUpdate.ButtonText_Disabled = System.Drawing.Color.Empty;
            this.imgBtn_NoUpdate.ButtonText_Hover = System.Drawing.Color.Empty;
            this.imgBtn_NoUpdate.ButtonText_Normal = System.Drawing.Color.Empty;
            this.imgBtn_NoUpdate.ButtonTextFont = null;
            this.imgBtn_NoUpdate.Cursor = System.Windows.Forms.Cursors.Hand;
            this.imgBtn_NoUpdate.Location = new System.Drawing.Point(43, 63);
            this.imgBtn_NoUpdate.Name = "imgBtn_NoUpdate";
            this.imgBtn_NoUpdate.Size = new System.Drawing.Size(280, 40);
            this.imgBtn_NoUpdate.TabIndex = 1;
            this.imgBtn_NoUpdate.TipTitle = null;
            this.imgBtn_NoUpdate.UserSetMode = false;
            this.imgBtn_NoUpdate.Click += new System.EventHandler(this.imgBtn_NoUpdate_Click);
            // 
            // labBtn_PassVer
            // 
            this.labBtn_PassVer.AutoSize = true;
            this.labBtn_PassVer.Cursor = System.Windows.Forms.Cursors.Hand;
            this.labBtn_PassVer.ForeColor = System.Drawing.Color.DimGray;
            this.labBtn_PassVer.Location = new System.Drawing.Point(151, 117);
            this.labBtn_PassVer.Name = "labBtn_PassVer";
            this.labBtn_PassVer.Size = new System.Drawing.Size(65, 12);
            this.labBtn_PassVer.TabIndex = 0;
            this.labBtn_PassVer.Text = "跳过此版本";
            this.labBtn_PassVer.Click += new System.EventHandler(this.labBtn_PassVer_Click);
            // 
            // panel_CheckUpdate
            // 
            this.panel_CheckUpdate.Controls.Add(this.layPanel_Check);
            this.panel_CheckUpdate.Location = new System.Drawing.Point(0, 0);
            this.panel_CheckUpdate.Name = "panel_CheckUpdate";
            this.panel_CheckUpdate.Size = new System.Drawing.Size(360, 95);
            this.panel_CheckUpdate.TabIndex = 0;
            this.panel_CheckUpdate.Visible = false;
            // 
            // layPanel_Check
            // 
            this.layPanel_Check.ColumnCount = 1;
            this.layPanel_Check.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.layPanel_Check.Controls.Add(this.lab_CheckTitle, 0, 0);
            this.layPanel_Check.Controls.Add(this.lab_CheckTip, 0, 1);
            this.layPanel_Check.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layPanel_Check.Location = new System.Drawing.Point(0, 0);
            this.layPanel_Check.Name = "layPanel_Check";
            this.layPanel_Check.RowCount = 2;
            this.layPanel_Check.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.68421F));
            this.layPanel_Check.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 66.31579F));
            this.layPanel_Check.Size = new System.Drawing.Size(360, 95);
            this.layPanel_Check.TabIndex = 3;
            // 
            // lab_CheckTitle
            // 
            this.lab_CheckTitle.AutoSize = true;
            this.lab_CheckTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lab_CheckTitle.Font = new System.Drawing.Font("黑体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lab_CheckTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.lab_CheckTitle.Location = new System.Drawing.Point(3, 3);
            this.lab_CheckTitle.Margin = new System.Windows.Forms.Padding(3);
            this.lab_CheckTitle.Name = "lab_CheckTitle";
            this.lab_CheckTitle.Size = new System.Drawing.Size(354, 26);
            this.lab_CheckTitle.TabIndex = 1;
            this.lab_CheckTitle.Text = "正在检查新版本...";
            this.lab_CheckTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lab_CheckTip
            // 
            this.lab_CheckTip.AutoSize = true;
            this.lab_CheckTip.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lab_CheckTip.ForeColor = System.Drawing.Color.DimGray;
            this.lab_CheckTip.Location = new System.Drawing.Point(3, 35);
            this.lab_CheckTip.Margin = new System.Windows.Forms.Padding(3, 3, 3, 15);
            this.lab_CheckTip.Name = "lab_CheckTip";
            this.lab_CheckTip.Size = new System.Drawing.Size(354, 45);
            this.lab_CheckTip.TabIndex = 2;
            this.lab_CheckTip.Text = "提示：若长时间检查无响应,可关闭软件重新启动。";
            this.lab_CheckTip.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // tim_showTip
            // 
            this.tim_showTip.Tick += new System.EventHandler(this.tim_showTip_Tick);
            // 
            // frm_CheckVersion
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.ClientSize = new System.Drawing.Size(360, 600);
            this.Controls.Add(this.panel_Base);
            this.DrawBorderForm = this;
            this.Name = "frm_CheckVersion";
            this.SetBorderRegion = 14;
            this.Load += new System.EventHandler(this.frm_CheckVersion_Load);
            this.Controls.SetChildIndex(this.panel_Base, 0);
            this.panel_Base.ResumeLayout(false);
            this.panel_SelectUpdate.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.panel_UpdateButton.ResumeLayout(false);
            this.panel_UpdateButton.PerformLayout();
            this.panel_CheckUpdate.ResumeLayout(false);
            this.layPanel_Check.ResumeLayout(false);
            this.layPanel_Check.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel_Base;
        private System.Windows.Forms.Panel panel_SelectUpdate;
        private System.Windows.Forms.Panel panel_CheckUpdate;
        private System.Windows.Forms.Label lab_CheckTitle;
        private System.Windows.Forms.Label labBtn_PassVer;
        private OTSControls.Common.control_ImageButton imgBtn_Update;
        private OTSControls.Common.control_ImageButton imgBtn_NoUpdate;
        private System.Windows.Forms.Timer tim_showTip;
        private System.Windows.Forms.Label lab_CheckTip;
        private System.Windows.Forms.TableLayoutPanel layPanel_Check;
        private System.Windows.Forms.Panel panel_UpdateButton;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label lab_UpdateTitle;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Label lab_UpdateNote;

    }
}
