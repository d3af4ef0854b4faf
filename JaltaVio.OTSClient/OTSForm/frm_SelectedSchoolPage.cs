/*
 * Shows the school chosen in an earlier run and lets the user either confirm it or pick another.
 * On Load, a thread-pool task reads the local version info for the configured school code. If a
 * school is found, the task downloads its logo over HTTP; if not, it switches to
 * frm_SelectSchoolPage. Every UI change is posted through the SynchronizationContext captured in
 * the constructor. LoadImageError shows the centred school name as the fallback when there is no
 * logo. The two buttons open either frm_CheckVersion or frm_SelectSchoolPage and then close this
 * form.
 */
using JaltaVio.OTSClient.AppData;
using JaltaVio.OTSClient.Model;
using JaltaVio.OTSClient.Utils.Extend;
using JaltaVio.OTSClient.Utils.GlobalLog;
using System;
using System.Drawing;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace JaltaVio.OTSClient.OTSForm
{
    public class frm_SelectedSchoolPage : OTSForm.frm_AppStartBaseForm
    {
        private SynchronizationContext _formPost;

        public frm_SelectedSchoolPage()
        {
            var glp = new WriteGloablLogParam("frm_SelectedSchoolPage()");
            GlobalLogHelper.WriteGloablLog(glp, NowGlobalLogState.Enter, "frm_SelectedSchoolPage()开始加载");

            InitializeComponent();
            // The constructor must run on the UI thread so that the context captured here lets the
            // background task and LoadImageError update controls later through Post.
            _formPost = SynchronizationContext.Current;

            GlobalLogHelper.WriteGloablLog(glp, NowGlobalLogState.Out, "frm_SelectedSchoolPage()运行结束");
        }

        private void frm_SelectedSchoolPage_Load(object sender, EventArgs e)
        {
            //依赖配置数据
            var loadConfigSGlp = new WriteGloablLogParam("frm_SelectedSchoolPage_Load()");//上次已选择过学校,则直接进入检更新界面
            GlobalLogHelper.WriteGloablLog(loadConfigSGlp, NowGlobalLogState.Enter, "frm_SelectedSchoolPage_Load()开始加载");
            try
            {
                LoadImageError();
                // The lookup and download run off the UI thread so that Load does not wait on the
                // network. Exceptions inside the task are caught by the inner catch, not by the
                // outer one.
                Task.Run(() => {
                    try
                    {
                        GlobalLogHelper.WriteGloablLog(loadConfigSGlp, NowGlobalLogState.Running, "schoolCode", null,
                            new GlobalLogParamModel("schoolCode:", AppConfigData.schoolCode));
                        //获取本地的学校信息
                        var localVerInfo = Business.VersionManage.VersionUtils.GetSchoolVerInfo(AppConfigData.schoolCode, AppConfigData.appIdentity);

                        // An empty schoolCode is treated the same as missing info, so the user is
                        // sent back to school selection.
                        if (localVerInfo != null && localVerInfo.schoolCode != "")
                        {
                            //加载成功的版本信息
                            SetFootVerInfo(AppConfigData.appVersion, AppConfigData.markName);
                            string path = "";
                            if (!localVerInfo.schoolLogo.IsNullOrEmpty())
                            {//校标logo地址优先通过配置文件[resource.json](动态)获取
                                // The host and the logo path are joined with no separator added,
                                // so the logo path must bring its own leading slash.
                                path = string.Format("{0}{1}", AppConfigData.otsClientServerHost, localVerInfo.schoolLogo);
                            }
                            else
                            {
                                // Example: with school code "ABC", the path becomes the host
                                // followed by /Files/abc/Logo/logo.png.
                                path = string.Format("{0}/Files/{1}/Logo/logo.png", AppConfigData.otsClientServerHost, AppConfigData.schoolCode.ToLower());
                            }


                            WebRequest webRequest = WebRequest.Create(path);
                            WebResponse webResponse = webRequest.GetResponse();
                            Image bgimage = null;
                            using (System.IO.Stream stream = webResponse.GetResponseStream())
                            {
                                using (Image tmpImage = Image.FromStream(stream))
                                {
                                    // The image is copied into a new Bitmap because an Image from
                                    // FromStream needs its stream kept open, and that stream is
                                    // disposed at the end of the using block.
                                    bgimage = new Bitmap(tmpImage);
                                }
                            }
                            if (bgimage != null)
                            {
                                // The state argument 1 is unused. The label is hidden so it does
                                // not overlap the logo.
                                _formPost.Post(_ => { schoolLogoPic.BackgroundImage = bgimage; schoolNameLabel.Visible = false; }, 1);
                            }
                            else
                            {
                                LoadImageError();
                            }

                        }
                        else
                        {//依赖配置不成功，再次跳转来进行选择配置
                            // With no usable stored school, the selection page is opened and this
                            // form closed. This is posted because the task is not on the UI
                            // thread.
                            _formPost.Post(_ =>
                            {
                                new frm_SelectSchoolPage().Show();
                                this.Close();
                            }, 1);
                        }
                    }
                    catch (Exception)
                    {
                        // Any failure in the lookup, the download or the image decoding ends here
                        // and shows the school name instead.
                        LoadImageError();
                    }
                });
            }
            catch (Exception)
            {
                LoadImageError();
                GlobalLogHelper.WriteGloablLog(loadConfigSGlp, NowGlobalLogState.Out, "frm_SelectedSchoolPage_Load()异常,运行结束");
            }

            // The handlers are attached once per Load, after the background task has started.
            selectedSchoolBtn.ImgButtonClick += new System.EventHandler(this.selectedSchoolBtn_Click);
            changeSchoolBtn.ImgButtonClick += new System.EventHandler(this.changeSchoolBtn_Click);
            GlobalLogHelper.WriteGloablLog(loadConfigSGlp, NowGlobalLogState.Out, "frm_SelectedSchoolPage_Load()运行结束");

        }
        /// <summary>
        /// 加载图片失败
        /// </summary>
        private void LoadImageError()
        {
            // Because all work is posted, this can be called from the background task as well as
            // from the UI thread.
            _formPost.Post(_ =>
            {
                // The name is read from the global highPrioritySchool, not from the local version
                // info.
                schoolNameLabel.Text = UnifiedVersionAppData.highPrioritySchool.selectSchoolName;
                if (schoolNameLabel != null && schoolNameLabel.Parent != null && schoolNameLabel.Width != schoolNameLabel.Parent.Width)
                {
                    // Example: parent width 360 and label width 54 give left = 153, which centres
                    // the label horizontally.
                    int left = (schoolNameLabel.Parent.Width - schoolNameLabel.Width) / 2;
                    schoolNameLabel.Location = new Point(left, schoolNameLabel.Location.Y);
                }

                schoolNameLabel.Visible = true;
            }, 1);
        }
        private void changeSchoolBtn_Click(object sender, EventArgs e)
        {

            var glp = new WriteGloablLogParam("changeSchoolBtn_Click()");
            GlobalLogHelper.WriteGloablLog(glp, NowGlobalLogState.Enter, "changeSchoolBtn_Click()开始加载");

            // Same switch as the fallback in Load, but run directly because click handlers already
            // run on the UI thread.
            new frm_SelectSchoolPage().Show();
            this.Close();

            GlobalLogHelper.WriteGloablLog(glp, NowGlobalLogState.Out, "changeSchoolBtn_Click()运行结束");
        }

        private void selectedSchoolBtn_Click(object sender, EventArgs e)
        {

            var glp = new WriteGloablLogParam("selectedSchoolBtn_Click()");
            GlobalLogHelper.WriteGloablLog(glp, NowGlobalLogState.Enter, "selectedSchoolBtn_Click()开始加载");

            // Confirming the stored school moves on to the version-check form.
            frm_CheckVersion frm = new frm_CheckVersion();
            frm.Show();
            this.Close();
            GlobalLogHelper.WriteGloablLog(glp, NowGlobalLogState.Out, "selectedSchoolBtn_Click()运行结束");
        }






        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // components stays null unless the designer adds non-visual components;
            // InitializeComponent here creates none.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frm_SelectedSchoolPage));
            this.label1 = new System.Windows.Forms.Label();
            this.schoolLogoPic = new System.Windows.Forms.PictureBox();
            this.selectedSchoolBtn = new OTSClient.OTSControls.Common.control_ImageButton();
            this.changeSchoolBtn = new OTSClient.OTSControls.Common.control_ImageButton();
            this.schoolNameLabel = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.schoolLogoPic)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("黑体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.ForeColor = System.Drawing.Color.DimGray;
            this.label1.Location = new System.Drawing.Point(12, 118);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(113, 12);
            this.label1.TabIndex = 3;
            this.label1.Text = "您上次选择的学校为";
            // 
            // schoolLogoPic
            // 
            this.schoolLogoPic.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.schoolLogoPic.BackColor = System.Drawing.Color.Transparent;
            this.schoolLogoPic.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.schoolLogoPic.Location = new System.Drawing.Point(34, 31);
            this.schoolLogoPic.Name = "schoolLogoPic";
            this.schoolLogoPic.Size = new System.Drawing.Size(287, 64);
            this.schoolLogoPic.TabIndex = 4;
            this.schoolLogoPic.TabStop = false;
            // 
            // selectedSchoolBtn
            // 
            this.selectedSchoolBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.selectedSchoolBtn.AutoSize = true;
            this.selectedSchoolBtn.BackColor = System.Drawing.Color.Transparent;
            this.selectedSchoolBtn.Background_Active = global::JaltaVio.OTSClient.Properties.Resources.selectedSchoolConfirmBtnActive;
            this.selectedSchoolBtn.Background_Disabled = global::JaltaVio.OTSClient.Properties.Resources.selectedSchoolConfirmBtnDisable;
            this.selectedSchoolBtn.Background_Hover = global::JaltaVio.OTSClient.Properties.Resources.selectedSchoolConfirmBtnHover;
            this.selectedSchoolBtn.Background_Normal = ((System.Drawing.Bitmap)(resources.GetObject("selectedSchoolBtn.Background_Normal")));
            this.selectedSchoolBtn.BackgroundColor_Active = System.Drawing.Color.Empty;
            this.selectedSchoolBtn.BackgroundColor_Disabled = System.Drawing.Color.Empty;
            this.selectedSchoolBtn.BackgroundColor_Hover = System.Drawing.Color.Empty;
            this.selectedSchoolBtn.BackgroundColor_Normal = System.Drawing.Color.Empty;
            this.selectedSchoolBtn.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("selectedSchoolBtn.BackgroundImage")));
            this.selectedSchoolBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.selectedSchoolBtn.ButtonData = null;
            this.selectedSchoolBtn.ButtonText = null;
            this.selectedSchoolBtn.ButtonText_Active = System.Drawing.Color.Empty;
            this.selectedSchoolBtn.ButtonText_Disabled = System.Drawing.Color.Empty;
            this.selectedSchoolBtn.ButtonText_Hover = System.Drawing.Color.Empty;
            this.selectedSchoolBtn.ButtonText_Normal = System.Drawing.Color.Empty;
            this.selectedSchoolBtn.ButtonTextFont = null;
            this.selectedSchoolBtn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.selectedSchoolBtn.IsUseBackgroundColor = false;
            this.selectedSchoolBtn.Location = new System.Drawing.Point(37, 128);
            this.selectedSchoolBtn.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.selectedSchoolBtn.Name = "selectedSchoolBtn";
            this.selectedSchoolBtn.Size = new System.Drawing.Size(280, 40);
            this.selectedSchoolBtn.TabIndex = 5;
            this.selectedSchoolBtn.TipTitle = null;
            this.selectedSchoolBtn.UserSetMode = false;
            // 
            // changeSchoolBtn
            // 
            this.changeSchoolBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.changeSchoolBtn.AutoSize = true;
            this.changeSchoolBtn.BackColor = System.Drawing.Color.Transparent;
            this.changeSchoolBtn.Background_Active = global::JaltaVio.OTSClient.Properties.Resources.selectedSchoolChangeBtnActive;
            this.changeSchoolBtn.Background_Disabled = global::JaltaVio.OTSClient.Properties.Resources.selectedSchoolChangeBtnDisable;
            this.changeSchoolBtn.Background_Hover = global::JaltaVio.OTSClient.Properties.Resources.selectedSchoolChangeBtnHover;
            this.changeSchoolBtn.Background_Normal = global::JaltaVio.OTSClient.Properties.Resources.selectedSchoolChangeBtnNormal;
            this.changeSchoolBtn.BackgroundColor_Active = System.Drawing.Color.Empty;
            this.changeSchoolBtn.BackgroundColor_Disabled = System.Drawing.Color.Empty;
            this.changeSchoolBtn.BackgroundColor_Hover = System.Drawing.Color.Empty;
            this.changeSchoolBtn.BackgroundColor_Normal = System.Drawing.Color.Empty;
            this.changeSchoolBtn.BackgroundImage = global::JaltaVio.OTSClient.Properties.Resources.selectedSchoolChangeBtnNormal;
            this.changeSchoolBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.changeSchoolBtn.ButtonData = null;
            this.changeSchoolBtn.ButtonText = null;
            this.changeSchoolBtn.ButtonText_Active = System.Drawing.Color.Empty;
            this.changeSchoolBtn.ButtonText_Disabled = System.Drawing.Color.Empty;
            this.changeSchoolBtn.ButtonText_Hover = System.Drawing.Color.Empty;
            this.changeSchoolBtn.ButtonText_Normal = System.Drawing.Color.Empty;
            this.changeSchoolBtn.ButtonTextFont = null;
            this.changeSchoolBtn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.changeSchoolBtn.IsUseBackgroundColor = false;
            this.changeSchoolBtn.Location = new System.Drawing.Point(37, 180);
            this.changeSchoolBtn.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.changeSchoolBtn.Name = "changeSchoolBtn";
            this.changeSchoolBtn.Size = new System.Drawing.Size(280, 40);
            this.changeSchoolBtn.TabIndex = 6;
            this.changeSchoolBtn.TipTitle = null;
            this.changeSchoolBtn.UserSetMode = false;
            // 
            // schoolNameLabel
            // 
            this.schoolNameLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.schoolNameLabel.AutoSize = true;
            this.schoolNameLabel.BackColor = System.Drawing.Color.Transparent;
            this.schoolNameLabel.Font = new System.Drawing.Font("黑体", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.schoolNameLabel.Location = new System.Drawing.Point(152, 53);
            this.schoolNameLabel.Name = "schoolNameLabel";
            this.schoolNameLabel.Size = new System.Drawing.Size(54, 21);
            this.schoolNameLabel.TabIndex = 7;
            this.schoolNameLabel.Text = "学校";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this.selectedSchoolBtn);
            this.panel1.Controls.Add(this.schoolNameLabel);
            this.panel1.Controls.Add(this.changeSchoolBtn);
            this.panel1.Controls.Add(this.schoolLogoPic);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 144);
            this.panel1.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(360, 228);
            this.panel1.TabIndex = 8;
            // 
            // frm_SelectedSchoolPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(360, 400);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label1);
            this.DrawBorderForm = this;
            this.Margin = new System.Windows.Forms.Padding(11, 11, 11, 11);
            this.Name = "frm_SelectedSchoolPage";
            this.SetBorderRegion = ((uint)(14u));
            this.Text = "frm_SelectedSchoolPage";
            this.Load += new System.EventHandler(this.frm_SelectedSchoolPage_Load);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.panel1, 0);
            ((System.ComponentModel.ISupportInitialize)(this.schoolLogoPic)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox schoolLogoPic;
        private OTSClient.OTSControls.Common.control_ImageButton selectedSchoolBtn;
        private OTSClient.OTSControls.Common.control_ImageButton changeSchoolBtn;
        private System.Windows.Forms.Label schoolNameLabel;
        private System.Windows.Forms.Panel panel1;
        private System.ComponentModel.IContainer components = null;
    }
}
