namespace JaltaVio.OTSClient.OTSControls {
    partial class control_OTSWebBrowser {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent() {
            btn_Go = new System.Windows.Forms.Button();
            txt_url = new System.Windows.Forms.TextBox();
            panel1 = new System.Windows.Forms.Panel();
            btn_Debug = new System.Windows.Forms.Button();
            groupBox1 = new System.Windows.Forms.GroupBox();
            label1 = new System.Windows.Forms.Label();
            btn_Exit = new System.Windows.Forms.Button();
            btn_Refresh = new System.Windows.Forms.Button();
            button1 = new System.Windows.Forms.Button();
            txt_lskey = new System.Windows.Forms.TextBox();
            groupBox1.SuspendLayout();
            SuspendLayout();
            // 
            // btn_Go
            // 
            btn_Go.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btn_Go.Location = new System.Drawing.Point(500, 17);
            btn_Go.Name = "btn_Go";
            btn_Go.Size = new System.Drawing.Size(33, 23);
            btn_Go.TabIndex = 0;
            btn_Go.Text = "Go";
            btn_Go.UseVisualStyleBackColor = true;
            btn_Go.Click += btn_Go_Click;
            // 
            // txt_url
            // 
            txt_url.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            txt_url.Location = new System.Drawing.Point(4, 19);
            txt_url.Name = "txt_url";
            txt_url.Size = new System.Drawing.Size(492, 21);
            txt_url.TabIndex = 3;
            // 
            // panel1
            // 
            panel1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            panel1.BackColor = System.Drawing.Color.White;
            panel1.Location = new System.Drawing.Point(0, 82);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(713, 427);
            panel1.TabIndex = 5;
            // 
            // btn_Debug
            // 
            btn_Debug.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btn_Debug.Location = new System.Drawing.Point(595, 17);
            btn_Debug.Name = "btn_Debug";
            btn_Debug.Size = new System.Drawing.Size(55, 23);
            btn_Debug.TabIndex = 6;
            btn_Debug.Text = "Debug";
            btn_Debug.UseVisualStyleBackColor = true;
            btn_Debug.Click += btn_Debug_Click;
            // 
            // groupBox1
            // 
            groupBox1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            groupBox1.Controls.Add(txt_lskey);
            groupBox1.Controls.Add(button1);
            groupBox1.Controls.Add(txt_url);
            groupBox1.Controls.Add(label1);
            groupBox1.Controls.Add(btn_Exit);
            groupBox1.Controls.Add(btn_Refresh);
            groupBox1.Controls.Add(btn_Debug);
            groupBox1.Controls.Add(btn_Go);
            groupBox1.Location = new System.Drawing.Point(3, 3);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(707, 73);
            groupBox1.TabIndex = 7;
            groupBox1.TabStop = false;
            groupBox1.Text = "DebugMode";
            groupBox1.Visible = false;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(6, 49);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(71, 12);
            label1.TabIndex = 9;
            label1.Text = "加载用时：0";
            // 
            // btn_Exit
            // 
            btn_Exit.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btn_Exit.Location = new System.Drawing.Point(652, 17);
            btn_Exit.Name = "btn_Exit";
            btn_Exit.Size = new System.Drawing.Size(49, 23);
            btn_Exit.TabIndex = 8;
            btn_Exit.Text = "Exit";
            btn_Exit.UseVisualStyleBackColor = true;
            btn_Exit.Click += btn_Exit_Click;
            // 
            // btn_Refresh
            // 
            btn_Refresh.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btn_Refresh.Location = new System.Drawing.Point(537, 17);
            btn_Refresh.Name = "btn_Refresh";
            btn_Refresh.Size = new System.Drawing.Size(55, 23);
            btn_Refresh.TabIndex = 7;
            btn_Refresh.Text = "Refresh";
            btn_Refresh.UseVisualStyleBackColor = true;
            btn_Refresh.Click += btn_Refresh_Click;
            // 
            // button1
            // 
            button1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            button1.Location = new System.Drawing.Point(580, 46);
            button1.Name = "button1";
            button1.Size = new System.Drawing.Size(121, 23);
            button1.TabIndex = 10;
            button1.Text = "Localstorage";
            button1.UseVisualStyleBackColor = true;
            button1.Click += button1_Click_1;
            // 
            // txt_lskey
            // 
            txt_lskey.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            txt_lskey.Location = new System.Drawing.Point(474, 46);
            txt_lskey.Name = "txt_lskey";
            txt_lskey.Size = new System.Drawing.Size(100, 21);
            txt_lskey.TabIndex = 11;
            txt_lskey.Text = "test";
            // 
            // control_OTSWebBrowser
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(groupBox1);
            Controls.Add(panel1);
            Name = "control_OTSWebBrowser";
            Size = new System.Drawing.Size(713, 509);
            Load += control_OTSWebBrowser_Load;
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Button btn_Go;
        private System.Windows.Forms.TextBox txt_url;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btn_Debug;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btn_Refresh;
        private System.Windows.Forms.Button btn_Exit;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.TextBox txt_lskey;
    }
}
