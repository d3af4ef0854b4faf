namespace JaltaVio.OTSClient.OTSControls.Common
{
    partial class control_ImageButton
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
            this.buttonTip = new System.Windows.Forms.ToolTip(this.components);
            this.lab_ButtonText = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // buttonTip
            // 
            this.buttonTip.BackColor = System.Drawing.SystemColors.MenuBar;
            // 
            // lab_ButtonText
            // 
            this.lab_ButtonText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lab_ButtonText.Location = new System.Drawing.Point(0, 0);
            this.lab_ButtonText.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.lab_ButtonText.Name = "lab_ButtonText";
            this.lab_ButtonText.Size = new System.Drawing.Size(292, 134);
            this.lab_ButtonText.TabIndex = 0;
            this.lab_ButtonText.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // control_ImageButton
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(173F, 173F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.lab_ButtonText);
            this.Cursor = System.Windows.Forms.Cursors.Hand;
            this.DoubleBuffered = true;
            this.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.Name = "control_ImageButton";
            this.Size = new System.Drawing.Size(292, 134);
            this.Load += new System.EventHandler(this.control_ImageButton_Load);
            this.EnabledChanged += new System.EventHandler(this.control_ImageButton_EnabledChanged);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.control_ImageButton_MouseDown);
            this.MouseEnter += new System.EventHandler(this.control_ImageButton_MouseEnter);
            this.MouseLeave += new System.EventHandler(this.control_ImageButton_MouseLeave);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.control_ImageButton_MouseUp);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ToolTip buttonTip;
        private System.Windows.Forms.Label lab_ButtonText;
    }
}
