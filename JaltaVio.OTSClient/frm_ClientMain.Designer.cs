namespace JaltaVio.OTSClient
{
    partial class frm_ClientMain
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Timer timer_Settop;

        private System.Windows.Forms.Panel panel_title;
        private System.Windows.Forms.Panel panel_body;
        private System.Windows.Forms.Label lab_title;
        private System.Windows.Forms.Panel panel_debug;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Panel whiteScreenVisPanel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.LinkLabel downloadVCRuntimeLinkLab;
        private System.Windows.Forms.Label whiteScreenErrorMsgLab;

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
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frm_ClientMain));
            this.timer_Settop = new System.Windows.Forms.Timer(this.components);
            this.panel_title = new System.Windows.Forms.Panel();
            this.lab_title = new System.Windows.Forms.Label();
            this.panel_body = new System.Windows.Forms.Panel();
            this.whiteScreenVisPanel = new System.Windows.Forms.Panel();
            this.whiteScreenErrorMsgLab = new System.Windows.Forms.Label();
            this.downloadVCRuntimeLinkLab = new System.Windows.Forms.LinkLabel();
            this.label1 = new System.Windows.Forms.Label();
            this.panel_debug = new System.Windows.Forms.Panel();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.panel_title.SuspendLayout();
            this.panel_body.SuspendLayout();
            this.whiteScreenVisPanel.SuspendLayout();
            this.panel_debug.SuspendLayout();
            this.SuspendLayout();
            // 
            // timer_Settop
            // 
            this.timer_Settop.Enabled = true;
            this.timer_Settop.Interval = 1000;
            this.timer_Settop.Tick += new System.EventHandler(this.timer_Settop_Tick);
            // 
            // panel_title
            // 
            this.panel_title.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel_title.Controls.Add(this.lab_title);
            this.panel_title.Cursor = System.Windows.Forms.Cursors.SizeAll;
            this.panel_title.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_title.Location = new System.Drawing.Point(0, 0);
            this.panel_title.Name = "panel_title";
            this.panel_title.Size = new System.Drawing.Size(292, 32);
            this.panel_title.TabIndex = 0;
            // 
            // lab_title
            // 
            this.lab_title.AutoSize = true;
            this.lab_title.Location = new System.Drawing.Point(12, 9);
            this.lab_title.Name = "lab_title";
            this.lab_title.Size = new System.Drawing.Size(83, 12);
            this.lab_title.TabIndex = 0;
            this.lab_title.Text = "考试进行中...";
            // 
            // panel_body
            // 
            this.panel_body.Controls.Add(this.whiteScreenVisPanel);
            this.panel_body.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_body.Location = new System.Drawing.Point(0, 64);
            this.panel_body.Name = "panel_body";
            this.panel_body.Size = new System.Drawing.Size(292, 209);
            this.panel_body.TabIndex = 0;
            // 
            // whiteScreenVisPanel
            // 
            this.whiteScreenVisPanel.Controls.Add(this.whiteScreenErrorMsgLab);
            this.whiteScreenVisPanel.Controls.Add(this.downloadVCRuntimeLinkLab);
            this.whiteScreenVisPanel.Controls.Add(this.label1);
            this.whiteScreenVisPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.whiteScreenVisPanel.Enabled = false;
            this.whiteScreenVisPanel.Location = new System.Drawing.Point(0, 0);
            this.whiteScreenVisPanel.Name = "whiteScreenVisPanel";
            this.whiteScreenVisPanel.Size = new System.Drawing.Size(292, 400);
            this.whiteScreenVisPanel.TabIndex = 1;
            this.whiteScreenVisPanel.Visible = false;
            // 
            // whiteScreenErrorMsgLab
            // 
            this.whiteScreenErrorMsgLab.AutoSize = true;
            this.whiteScreenErrorMsgLab.Location = new System.Drawing.Point(15, 158);
            this.whiteScreenErrorMsgLab.Name = "whiteScreenErrorMsgLab";
            this.whiteScreenErrorMsgLab.Size = new System.Drawing.Size(0, 12);
            this.whiteScreenErrorMsgLab.TabIndex = 3;
            // 
            // downloadVCRuntimeLinkLab
            // 
            this.downloadVCRuntimeLinkLab.AutoSize = true;
            this.downloadVCRuntimeLinkLab.BackColor = System.Drawing.Color.Transparent;
            this.downloadVCRuntimeLinkLab.Cursor = System.Windows.Forms.Cursors.Hand;
            this.downloadVCRuntimeLinkLab.Font = new System.Drawing.Font("微软雅黑", 20F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.downloadVCRuntimeLinkLab.Location = new System.Drawing.Point(10, 20);
            this.downloadVCRuntimeLinkLab.Name = "downloadVCRuntimeLinkLab";
            this.downloadVCRuntimeLinkLab.Size = new System.Drawing.Size(663, 35);
            this.downloadVCRuntimeLinkLab.TabIndex = 2;
            this.downloadVCRuntimeLinkLab.TabStop = true;
            this.downloadVCRuntimeLinkLab.Text = "如长时间白屏，请点击此文字下载并安装vcredist组件!";
            this.downloadVCRuntimeLinkLab.Click += new System.EventHandler(this.downloadVCRuntimeLab_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(14, 130);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 1;
            this.label1.Text = "错误信息：";
            // 
            // panel_debug
            // 
            this.panel_debug.Controls.Add(this.button1);
            this.panel_debug.Controls.Add(this.button2);
            this.panel_debug.Controls.Add(this.label2);
            this.panel_debug.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_debug.Location = new System.Drawing.Point(0, 32);
            this.panel_debug.Name = "panel_debug";
            this.panel_debug.Size = new System.Drawing.Size(292, 32);
            this.panel_debug.TabIndex = 1;
            // 
            // button1
            // 
            this.button1.Dock = System.Windows.Forms.DockStyle.Left;
            this.button1.Location = new System.Drawing.Point(116, 0);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 32);
            this.button1.TabIndex = 2;
            this.button1.Text = "全屏";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // button2
            // 
            this.button2.Dock = System.Windows.Forms.DockStyle.Left;
            this.button2.Location = new System.Drawing.Point(41, 0);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 32);
            this.button2.TabIndex = 3;
            this.button2.Text = "一般";
            this.button2.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.Dock = System.Windows.Forms.DockStyle.Left;
            this.label2.Location = new System.Drawing.Point(0, 0);
            this.label2.Margin = new System.Windows.Forms.Padding(10, 0, 3, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(41, 32);
            this.label2.TabIndex = 0;
            this.label2.Text = "label2";
            // 
            // frm_ClientMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(292, 273);
            this.Controls.Add(this.panel_body);
            this.Controls.Add(this.panel_debug);
            this.Controls.Add(this.panel_title);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frm_ClientMain";
            this.Text = "OTSClientMain";
            this.Load += new System.EventHandler(this.frm_ClientMain_Load);
            this.panel_title.ResumeLayout(false);
            this.panel_title.PerformLayout();
            this.panel_body.ResumeLayout(false);
            this.whiteScreenVisPanel.ResumeLayout(false);
            this.whiteScreenVisPanel.PerformLayout();
            this.panel_debug.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

    }
}
