using JaltaVio.OTSClient.AppData;
using JaltaVio.OTSClient.Business.OTSApi;
using JaltaVio.OTSClient.Model.App.AppModel.UnifiedVersion;
using JaltaVio.OTSClient.OTSControls;
using JaltaVio.OTSClient.Utils.GlobalLog;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace JaltaVio.OTSClient.OTSForm
{
    /// <summary>
    /// 选择学校界面
    /// </summary>
    public class frm_SelectSchoolPage : frm_AppStartBaseForm
    {
        private Label lab_Title;
        private control_OTSSelectSchoolV2 selectSchoolControl;

        public frm_SelectSchoolPage()
        {
            var glp = new WriteGloablLogParam("frm_SelectSchoolPage()");
            GlobalLogHelper.WriteGloablLog(glp, NowGlobalLogState.Enter, "frm_SelectSchoolPage()开始加载");
            InitializeComponent();
            FormMove(lab_Title);
            GlobalLogHelper.WriteGloablLog(glp, NowGlobalLogState.Out, "frm_SelectSchoolPage()运行结束");
        }

        private void InitializeComponent()
        {
            this.lab_Title = new Label();
            this.selectSchoolControl = new control_OTSSelectSchoolV2();
            this.SuspendLayout();
            // 
            // lab_Title
            // 
            this.lab_Title.AutoSize = true;
            this.lab_Title.BackColor = Color.Transparent;
            this.lab_Title.Font = new Font("黑体", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.lab_Title.ForeColor = Color.FromArgb(64, 64, 64);
            this.lab_Title.Location = new Point(27, 112);
            this.lab_Title.Name = "lab_Title";
            this.lab_Title.Text = "请选择您的学校";
            // 
            // selectSchoolControl
            // 
            this.selectSchoolControl.Location = new Point(27, 140);
            this.selectSchoolControl.Name = "selectSchoolControl";
            this.selectSchoolControl.UXEvent += new EventHandler(this.selectSchoolControl_UXEvent);
            // 
            // frm_SelectSchoolPage
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(360, 600);
            this.Controls.Add(this.selectSchoolControl);
            this.Controls.Add(this.lab_Title);
            this.DrawBorderForm = this;
            this.Name = "frm_SelectSchoolPage";
            this.SetBorderRegion = 14u;
            this.Text = "frm_SelectSchoolPage";
            this.Load += new EventHandler(this.frm_SelectSchoolPage_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void frm_SelectSchoolPage_Load(object sender, EventArgs e)
        {
            SetFootVerInfo(AppConfigData.appVersion, AppConfigData.markName);
            //显示统一版本的学校列表
            selectSchoolControl.LoadAllUVSchoolList();
        }

        /// <summary>
        /// 选中学校：记为优先学校并进入检查版本
        /// </summary>
        private void selectSchoolControl_UXEvent(object sender, EventArgs e)
        {
            var glp = new WriteGloablLogParam("selectSchoolControl_UXEvent()");
            SelectSchoolModel school = UnifiedVersionAppData.selectedSchool;
            if (school == null)
            {
                return;
            }
            GlobalLogHelper.WriteGloablLog(glp, NowGlobalLogState.Running, "选择学校", null, new GlobalLogParamModel("schoolCode", school.schoolCode));
            AppConfigData.schoolCode = school.schoolCode;
            UnifiedVersionAppData.highPrioritySchool = new SelectSchoolVersionInfo { selectSchoolCode = school.schoolCode, selectSchoolName = school.schoolName };
            OTSUnifiedVersionManagementBusiness.SaveAppDataSelectSchoolVersion();

            new frm_CheckVersion().Show();
            this.Close();
        }
    }
}
