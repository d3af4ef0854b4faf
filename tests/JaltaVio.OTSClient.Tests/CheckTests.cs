using AForge.Video.DirectShow;
using JaltaVio.OTSClient.AppData;
using JaltaVio.OTSClient.Business.RunTime;
using JaltaVio.OTSClient.Business.StartRun;
using JaltaVio.OTSClient.CheckTask;
using JaltaVio.OTSClient.Model.App.AppModel;
using JaltaVio.OTSClient.OTSForm;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using BaseForm = JaltaVio.OTSClient.AppStatic.BaseForm;

namespace JaltaVio.OTSClient.Tests
{
    /// <summary>
    /// 环境自检（frm_FirstRunTimeCheck）与考试中的检测（OTSClientTask）
    /// </summary>
    public class CheckTests
    {
        static CheckComputerEntity Item(string name)
        {
            var item = CheckList.checkItems.FirstOrDefault(p => p.checkName == name);
            if (item == null) CheckList.checkItems.Add(item = new CheckComputerEntity { checkName = name });
            return item;
        }

        static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Fact]
        public void NetworkItem_PassesWithTheStandInUp_FailsWithItDown()
        {
            var port = FreePort();
            LoadData.LoadOTSAPi();
            ApiMap.OTSApi.ApiHost = $"http://127.0.0.1:{port}/ots/";
            Item("checkNetwork");
            var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs/OTSServer/bin/Debug/net48/JaltaVio.OTSClient.StandInServer.exe");
            var server = Process.Start(new ProcessStartInfo("mono", $"\"{Path.GetFullPath(exe)}\" {port}") { UseShellExecute = false, RedirectStandardOutput = true });
            try
            {
                server.StandardOutput.ReadLine(); // 打出第一行时已在监听
                Assert.True(new RunTimeNetWork().Check());
                Assert.Equal(EnumCheckState.已通过, Item("checkNetwork").CheckState);
            }
            finally
            {
                server.Kill();
                server.WaitForExit();
            }
            Assert.False(new RunTimeNetWork().Check());
            Assert.Equal(EnumCheckState.有异常, Item("checkNetwork").CheckState);
        }

        /// <summary>
        /// 摄像头替身给出一台软件摄像头（设备路径不含 USB#、PCI# 等），自检的摄像头一项按配置的黑名单查它
        /// </summary>
        static EnumCheckState VirtualCameraItem(string cameraName, string realCameraAfterIt = null)
        {
            Environment.SetEnvironmentVariable("OTS_STANDIN_CAMERA_DEVICE", cameraName + @"|@device:sw:{860BB310-5D01-11D0-BD3B-00A0C911CE86}\{27B05C2D-93DC-474A-A5DA-9BBA34CB2A9C}");
            try
            {
                var item = Item("checkVirtualCamera");
                RunTimeVirtualCamera.videoDevices = new FilterInfoCollection(FilterCategory.VideoInputDevice);
                if (realCameraAfterIt != null)
                {
                    ((System.Collections.IList)RunTimeVirtualCamera.videoDevices).Add(Activator.CreateInstance(typeof(FilterInfo), BindingFlags.NonPublic | BindingFlags.Instance, null,
                        new object[] { realCameraAfterIt, @"@device:sw:{860BB310-5D01-11D0-BD3B-00A0C911CE86}\{A3FCE0F5-3493-419F-958A-ABA1250EC20B}" }, null));
                }
                new RunTimeVirtualCamera().IsExitVirtualCamera();
                return item.CheckState;
            }
            finally
            {
                Environment.SetEnvironmentVariable("OTS_STANDIN_CAMERA_DEVICE", null);
                RunTimeVirtualCamera.videoDevices = new FilterInfoCollection(FilterCategory.VideoInputDevice);
            }
        }

        [Fact]
        public void VirtualCameraItem_FailsACameraOnTheBlacklist_PassesAnother()
        {
            CheckList.vosCameraList = new List<VOSCamera> { new VOSCamera { vosCameraKey = "OBS Virtual Camera" } };
            Assert.Equal(EnumCheckState.有异常, VirtualCameraItem("OBS Virtual Camera"));
            Assert.Equal(EnumCheckState.已通过, VirtualCameraItem("Integrated Webcam"));
            // 黑名单上的虚拟摄像头排在一台没有总线前缀的真摄像头之前：真摄像头照样算数
            Assert.Equal(EnumCheckState.已通过, VirtualCameraItem("OBS Virtual Camera", "Integrated Webcam"));
        }

        /// <summary>
        /// 非法进程：用 cmd.exe 的 tasklist 列出进程，按配置的强杀清单找到就列为不通过，并用 taskkill 结束它
        /// </summary>
        [Fact]
        public void ProcessItem_ListsAndEndsAProcessOnTheKillList()
        {
            var name = "OtsIllegal" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var exe = Path.Combine(Path.GetTempPath(), name);
            File.Copy("/bin/sleep", exe);
            var illegal = Process.Start(new ProcessStartInfo(exe, "60") { UseShellExecute = false });
            try
            {
                CheckList.killProcessList = new List<ProcessItem> { new ProcessItem { ProcessKey = name.ToLower(), ProcessKeyName = "测试软件", ProcessType = 0 } };
                CheckList.virtualCameraList = new List<ProcessItem>();
                Item("checkProcess");
                new RunTimeProcess().FindProcessNameAndEndProcess(true);
                Assert.Equal(EnumCheckState.有异常, Item("checkProcess").CheckState);
                Assert.Equal("测试软件", Item("checkProcess").checkDetialList.Single().processKeyName);
                Assert.True(illegal.WaitForExit(10000));
            }
            finally
            {
                if (!illegal.HasExited) illegal.Kill();
                File.Delete(exe);
            }
        }

        /// <summary>
        /// 窗体的 Post 就地执行（不去处理消息队列里别的测试留下的消息）
        /// </summary>
        class InlineContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => d(state);
        }

        /// <summary>
        /// 九项依次经窗体自己的 setCheckItemTitle 显示结果（failing 这一项有异常，其余通过），进度到 100% 时窗体作出判断
        /// </summary>
        static frm_FirstRunTimeCheck SelfCheck(string failing)
        {
            CheckList.checkItems.Clear();
            var form = new frm_FirstRunTimeCheck();
            var show = typeof(frm_FirstRunTimeCheck).GetMethod("setCheckItemTitle", BindingFlags.NonPublic | BindingFlags.Instance);
            var process = 0;
            foreach (var cin in CheckList.checkItems.OrderBy(p => p.orderBy).ToList())
            {
                Action check = () => cin.CheckState = cin.checkName == failing ? EnumCheckState.有异常 : EnumCheckState.已通过;
                show.Invoke(form, new object[] { check, cin, ++process });
            }
            return form;
        }

        /// <summary>
        /// 考试中的检测循环跑完一轮（非法进程是一轮的最后一项），此时它在两轮之间等待
        /// </summary>
        static void WaitForFirstRound()
        {
            for (var i = 0; i < 300 && Item("checkProcess").Reason == null; i++) Thread.Sleep(100);
        }

        [Fact]
        public void SelfCheck_GoesOnToTheExamWindowOnlyWhenEveryItemPassed()
        {
            var context = SynchronizationContext.Current;
            WindowsFormsSynchronizationContext.AutoInstall = false;
            SynchronizationContext.SetSynchronizationContext(new InlineContext());
            var failed = SelfCheck("checkNetwork");
            Assert.Equal("检测完成，存在异常！", failed.Controls.Find("lab_title", true)[0].Text);
            Assert.Equal("checkNetwork", failed.Controls.Find("flowLayoutPanel1", true)[0].Controls[0].Name);
            failed.Dispose();

            var before = BaseForm.ClientMain;
            var main = BaseForm.ClientMain = new frm_ClientMain { ct = new OTSClientTask() };
            try
            {
                var passed = SelfCheck(null);
                Assert.Equal("检测完成", passed.Controls.Find("lab_title", true)[0].Text);
                Assert.True(main.Visible);
                passed.Dispose();
            }
            finally
            {
                // 考试窗口开始的检测循环跑完一轮后在本测试里停下
                WaitForFirstRound();
                ((Thread)typeof(OTSClientTask).GetField("importThread", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(main.ct)).Abort();
                main.Dispose();
                BaseForm.ClientMain = before;
                SynchronizationContext.SetSynchronizationContext(context);
                WindowsFormsSynchronizationContext.AutoInstall = true;
            }
        }

        [Fact]
        public void RunningChecks_WriteTheirResultsIntoCheckList()
        {
            CheckList.checkItems.Clear();
            var names = new[] { "checkNetwork", "checkVirtualCamera", "checkRemoteDesktop", "checkScreen", "checkProcess" };
            names.ToList().ForEach(p => Item(p));
            LoadData.LoadOTSAPi();
            ApiMap.OTSApi.ApiHost = $"http://127.0.0.1:{FreePort()}/ots/"; // 没有服务在听
            var loop = new Thread(new OTSClientTask().RunningRealTimeCheckAll) { IsBackground = true };
            loop.SetApartmentState(ApartmentState.STA);
            loop.Start();
            WaitForFirstRound();
            loop.Abort();
            Assert.Equal(new[] { EnumCheckState.有异常, EnumCheckState.已通过, EnumCheckState.已通过, EnumCheckState.已通过, EnumCheckState.已通过 }, names.Select(p => Item(p).CheckState).ToArray());
            Assert.Equal("计算机没有被远程桌面", Item("checkRemoteDesktop").Reason);
        }
    }
}
