using JaltaVio.OTSClient.AppData;
using JaltaVio.OTSClient.Business.OTSApi;
using JaltaVio.OTSClient.Model.App.AppModel;
using JaltaVio.OTSClient.Model.App.AppModel.UnifiedVersion;
using JaltaVio.OTSClient.OTSForm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace JaltaVio.OTSClient.Tests
{
    public class MainProgramTests
    {
        static void CloseStartForms()
        {
            foreach (var f in Application.OpenForms.OfType<frm_AppStartBaseForm>().ToList()) f.Dispose();
        }

        static void DoEvents(int ms)
        {
            for (var end = DateTime.Now.AddMilliseconds(ms); DateTime.Now < end; Thread.Sleep(20)) Application.DoEvents();
        }

        static void Click(Control c)
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { EventArgs.Empty });
        }

        static Type FirstForm(ClientStartParmModel startParm, string savedSchool)
        {
            CloseStartForms();
            UnifiedVersionAppData.highPrioritySchool = new SelectSchoolVersionInfo { selectSchoolCode = savedSchool, selectSchoolName = "演示大学" };
            OTSUnifiedVersionManagementBusiness.SaveAppDataSelectSchoolVersion();
            AppConfigData.ClientStartParm = startParm;
            new frm_FirstMain().Dispose();
            return Application.OpenForms.OfType<frm_AppStartBaseForm>().Single().GetType();
        }

        [Fact]
        public void StartUp_PicksTheFirstFormByItsRules()
        {
            Assert.Equal(typeof(frm_CheckVersion), FirstForm(new ClientStartParmModel { isClientLogin = true, tenant = "demo" }, "hexi"));
            Assert.Equal("demo", AppConfigData.schoolCode);
            Assert.Equal(typeof(frm_SelectedSchoolPage), FirstForm(new ClientStartParmModel(), "hexi"));
            Assert.Equal("hexi", AppConfigData.schoolCode);
            Assert.Equal(typeof(frm_SelectSchoolPage), FirstForm(new ClientStartParmModel(), null));
            CloseStartForms();
        }

        [Fact]
        public void SchoolChoice_FiltersByNameAndInitials_AndSavesTheChosenSchool()
        {
            CloseStartForms();
            UnifiedVersionAppData.unifiedVersionSchoolList = new List<SelectSchoolModel>
            {
                new SelectSchoolModel { schoolCode = "demo", schoolName = "演示大学" },
                new SelectSchoolModel { schoolCode = "hexi", schoolName = "河西师范学院" },
            };
            UnifiedVersionAppData.schoolPinYin = new Dictionary<string, string> { { "demo", "yanshidaxue" }, { "hexi", "hexishifanxueyuan" } };
            UnifiedVersionAppData.schoolKeyNameDic = new Dictionary<string, List<string>>
            {
                { "演示大学", new List<string> { "demo" } }, { "YSDX", new List<string> { "demo" } },
                { "河西师范学院", new List<string> { "hexi" } }, { "HXSFXY", new List<string> { "hexi" } },
            };
            var page = new frm_SelectSchoolPage();
            page.Show();
            var search = (TextBox)page.Controls.Find("searchSchoolTxt", true)[0];
            var list = page.Controls.Find("flowLayoutPanel1", true)[0];
            Func<string, string[]> shown = text =>
            {
                search.Text = text;
                DoEvents(400);
                return list.Controls.Cast<Control>().SelectMany(p => p.Controls.Cast<Control>()).Where(p => p.Name.StartsWith("selectSchool+")).Select(p => p.Name.Split('+')[1]).ToArray();
            };
            Assert.Equal(new[] { "demo", "hexi" }, shown("").OrderBy(p => p));
            Assert.Equal(new[] { "hexi" }, shown("师范"));
            Assert.Equal(new[] { "demo" }, shown("ysd"));

            Click(list.Controls.Find("selectSchool+demo", true)[0]);
            Assert.Equal("demo", AppConfigData.schoolCode);
            UnifiedVersionAppData.highPrioritySchool = null;
            OTSUnifiedVersionManagementBusiness.LoadAppDataSelectSchoolVersion();
            Assert.Equal("demo", UnifiedVersionAppData.highPrioritySchool.selectSchoolCode);
            Assert.True(page.IsDisposed);
            Assert.Single(Application.OpenForms.OfType<frm_CheckVersion>());
            CloseStartForms();
        }

        [Fact]
        public void ConfirmPage_ChangeOpensTheSchoolChoice()
        {
            CloseStartForms();
            UnifiedVersionAppData.highPrioritySchool = new SelectSchoolVersionInfo { selectSchoolCode = "demo", selectSchoolName = "演示大学" };
            var page = new frm_SelectedSchoolPage();
            page.Show();
            Click(page.Controls.Find("changeSchoolBtn", true)[0]);
            Assert.True(page.IsDisposed);
            Assert.Single(Application.OpenForms.OfType<frm_SelectSchoolPage>());
            CloseStartForms();
        }
    }
}
