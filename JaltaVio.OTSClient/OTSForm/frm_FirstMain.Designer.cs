namespace JaltaVio.OTSClient.OTSForm
{
    partial class frm_FirstMain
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

        /// <summary>
        /// 设计器支持所需的方法
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frm_FirstMain));
            this.Autotimer = new System.Windows.Forms.Timer(this.components);
            this.AutoSyncSerciceTime = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // Autotimer
            // 
            this.Autotimer.Enabled = true;
            this.Autotimer.Interval = 10000;
            this.Autotimer.Tick += new System.EventHandler(this.Autotimer_Tick);
            // 
            // AutoSyncSerciceTime
            // 
            this.AutoSyncSerciceTime.Enabled = true;
            this.AutoSyncSerciceTime.Interval = 60000;
            this.AutoSyncSerciceTime.Tick += new System.EventHandler(this.AutoSyncSerciceTime_Tick);
            // 
            // frm_FirstMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(0, 0);
            this.ControlBox = false;
            this.Enabled = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new System.Drawing.Point(-1, -1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frm_FirstMain";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "frm_FirstMain";
            this.TransparencyKey = System.Drawing.Color.Transparent;
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.ResumeLayout(false);

        }
    }
}
