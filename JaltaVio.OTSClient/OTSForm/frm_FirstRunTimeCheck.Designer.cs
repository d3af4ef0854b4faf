namespace JaltaVio.OTSClient.OTSForm
{
    partial class frm_FirstRunTimeCheck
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frm_FirstRunTimeCheck));
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.lab_close = new System.Windows.Forms.PictureBox();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel_restart = new System.Windows.Forms.Panel();
            this.lab_message = new System.Windows.Forms.Label();
            this.lab_title = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.checkTimer = new System.Windows.Forms.Timer(this.components);
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.control_scrollBar1 = new JaltaVio.OTSClient.OTSControls.frm_FirstRunTimeCheckControls.control_OTSScrollBar();
            ((System.ComponentModel.ISupportInitialize)(this.lab_close)).BeginInit();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // lab_close
            // 
            this.lab_close.BackColor = System.Drawing.Color.Transparent;
            this.lab_close.BackgroundImage = global::JaltaVio.OTSClient.Properties.Resources.关闭;
            this.lab_close.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.lab_close.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lab_close.Location = new System.Drawing.Point(936, 9);
            this.lab_close.Name = "lab_close";
            this.lab_close.Size = new System.Drawing.Size(14, 14);
            this.lab_close.TabIndex = 11;
            this.lab_close.TabStop = false;
            this.toolTip1.SetToolTip(this.lab_close, "关闭程序");
            this.lab_close.Click += new System.EventHandler(this.lab_close_Click);
            // 
            // progressBar1
            // 
            this.progressBar1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar1.Location = new System.Drawing.Point(-2, 118);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(963, 10);
            this.progressBar1.TabIndex = 4;
            this.progressBar1.Value = 50;
            // 
            // panel1
            // 
            this.panel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel1.BackgroundImage")));
            this.panel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel1.Controls.Add(this.lab_close);
            this.panel1.Controls.Add(this.panel_restart);
            this.panel1.Controls.Add(this.lab_message);
            this.panel1.Controls.Add(this.lab_title);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(957, 120);
            this.panel1.TabIndex = 3;
            // 
            // panel_restart
            // 
            this.panel_restart.AutoSize = true;
            this.panel_restart.BackColor = System.Drawing.Color.Transparent;
            this.panel_restart.BackgroundImage = global::JaltaVio.OTSClient.Properties.Resources.重新启动;
            this.panel_restart.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel_restart.Cursor = System.Windows.Forms.Cursors.Hand;
            this.panel_restart.Location = new System.Drawing.Point(756, 45);
            this.panel_restart.Margin = new System.Windows.Forms.Padding(0);
            this.panel_restart.Name = "panel_restart";
            this.panel_restart.Size = new System.Drawing.Size(120, 40);
            this.panel_restart.TabIndex = 10;
            this.panel_restart.Visible = false;
            this.panel_restart.Click += new System.EventHandler(this.pic_restart_Click);
            // 
            // lab_message
            // 
            this.lab_message.AutoSize = true;
            this.lab_message.BackColor = System.Drawing.Color.Transparent;
            this.lab_message.Font = new System.Drawing.Font("黑体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lab_message.ForeColor = System.Drawing.Color.White;
            this.lab_message.Location = new System.Drawing.Point(150, 71);
            this.lab_message.Name = "lab_message";
            this.lab_message.Size = new System.Drawing.Size(133, 14);
            this.lab_message.TabIndex = 7;
            this.lab_message.Text = "当前检测项目：****";
            // 
            // lab_title
            // 
            this.lab_title.AutoSize = true;
            this.lab_title.BackColor = System.Drawing.Color.Transparent;
            this.lab_title.Font = new System.Drawing.Font("黑体", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lab_title.ForeColor = System.Drawing.Color.White;
            this.lab_title.Location = new System.Drawing.Point(149, 30);
            this.lab_title.Name = "lab_title";
            this.lab_title.Size = new System.Drawing.Size(219, 21);
            this.lab_title.TabIndex = 6;
            this.lab_title.Text = "正在检测，请稍候...";
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.Transparent;
            this.panel2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel2.BackgroundImage")));
            this.panel2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel2.Controls.Add(this.label2);
            this.panel2.Location = new System.Drawing.Point(41, 17);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(86, 86);
            this.panel2.TabIndex = 5;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("黑体", 21.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.Location = new System.Drawing.Point(22, 28);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(43, 29);
            this.label2.TabIndex = 0;
            this.label2.Text = "0%";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label2.TextChanged += new System.EventHandler(this.label2_TextChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(62, 49);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 12);
            this.label1.TabIndex = 4;
            this.label1.Text = "label1";
            // 
            // checkTimer
            // 
            this.checkTimer.Interval = 3000;
            this.checkTimer.Tick += new System.EventHandler(this.checkTimer_Tick);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoScroll = true;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(5, 8);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(947, 434);
            this.flowLayoutPanel1.TabIndex = 5;
            this.flowLayoutPanel1.Enter += new System.EventHandler(this.flowLayoutPanel1_Enter);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.control_scrollBar1);
            this.panel3.Controls.Add(this.flowLayoutPanel1);
            this.panel3.Location = new System.Drawing.Point(1, 126);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(958, 452);
            this.panel3.TabIndex = 7;
            // 
            // control_scrollBar1
            // 
            this.control_scrollBar1.BottomColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(251)))), ((int)(((byte)(252)))));
            this.control_scrollBar1.Location = new System.Drawing.Point(931, 8);
            this.control_scrollBar1.MouseDownSliderColor = System.Drawing.Color.FromArgb(((int)(((byte)(239)))), ((int)(((byte)(235)))), ((int)(((byte)(239)))));
            this.control_scrollBar1.MouseOverSliderColor = System.Drawing.Color.FromArgb(((int)(((byte)(187)))), ((int)(((byte)(197)))), ((int)(((byte)(205)))));
            this.control_scrollBar1.Name = "control_scrollBar1";
            this.control_scrollBar1.Size = new System.Drawing.Size(21, 434);
            this.control_scrollBar1.SliderColor = System.Drawing.Color.FromArgb(((int)(((byte)(187)))), ((int)(((byte)(197)))), ((int)(((byte)(205)))));
            this.control_scrollBar1.SliderHeight = 300;
            this.control_scrollBar1.SliderWidthPercent = 0.5D;
            this.control_scrollBar1.SmallChange = 1;
            this.control_scrollBar1.TabIndex = 6;
            this.control_scrollBar1.Value = 0;
            this.control_scrollBar1.Scroll += new System.Windows.Forms.ScrollEventHandler(this.control_scrollBar1_Scroll);
            // 
            // frm_FirstRunTimeCheck
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(957, 580);
            this.ControlBox = false;
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.progressBar1);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frm_FirstRunTimeCheck";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frm_FirstRunTimeCheck_FormClosing);
            this.Load += new System.EventHandler(this.frm_FirstRunTimeCheck_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.frm_FirstRunTimeCheck_Paint);
            ((System.ComponentModel.ISupportInitialize)(this.lab_close)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lab_message;
        private System.Windows.Forms.Label lab_title;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Timer checkTimer;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private JaltaVio.OTSClient.OTSControls.frm_FirstRunTimeCheckControls.control_OTSScrollBar control_scrollBar1;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel_restart;
        private System.Windows.Forms.PictureBox lab_close;
    }
}
