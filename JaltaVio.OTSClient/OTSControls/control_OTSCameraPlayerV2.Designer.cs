namespace JaltaVio.OTSClient.OTSControls
{
    partial class control_OTSCameraPlayerV2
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

        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.time_isrec = new System.Windows.Forms.Timer(this.components);
            this.cameraControl1 = new Camera_NET.CameraControl();
            this.time_autoRePlay = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(119, 76);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(100, 50);
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            // 
            // time_isrec
            // 
            this.time_isrec.Enabled = true;
            this.time_isrec.Tick += new System.EventHandler(this.time_isrec_Tick);
            // 
            // cameraControl1
            // 
            this.cameraControl1.DirectShowLogFilepath = "";
            this.cameraControl1.Location = new System.Drawing.Point(21, 32);
            this.cameraControl1.MinimumSize = new System.Drawing.Size(1, 1);
            this.cameraControl1.Name = "cameraControl1";
            this.cameraControl1.Size = new System.Drawing.Size(297, 224);
            this.cameraControl1.TabIndex = 0;
            // 
            // time_autoRePlay
            // 
            this.time_autoRePlay.Tick += new System.EventHandler(this.time_autoRePlay_Tick);
            // 
            // control_OTSCameraPlayerV2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.cameraControl1);
            this.Name = "control_OTSCameraPlayerV2";
            this.Size = new System.Drawing.Size(347, 256);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Camera_NET.CameraControl cameraControl1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Timer time_isrec;
        private System.Windows.Forms.Timer time_autoRePlay;
    }
}
