using JaltaVio.OIM.SDK.Client.Data;
using JaltaVio.OIM.SDK.Client.Facade;
using JaltaVio.OIM.SDK.Client.TxIm;
using JaltaVio.OTSClient.Assist.Business.FDBusiness;
using JaltaVio.OTSClient.Assist.Business.FPBusiness;
using JaltaVio.OTSClient.Assist.Business.IMBusiness.TXIM.Model;
using JaltaVio.OTSClient.Assist.Business.IMBusiness.TXIM.SDK;
using JaltaVio.OTSClient.Model.App.AppModel;
using JaltaVio.OTSClient.Model.App.MemoryFileModel;
using JaltaVio.OTSClient.Utils;
using JaltaVio.OTSClient.Utils.Json;
using ManageTIM;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;
using TxImMemoryFileControl = JaltaVio.OTSClient.Assist.Business.IMBusiness.TxImMemoryFileControl;

namespace JaltaVio.OTSClient.Tests
{
    /// <summary>
    /// 助手程序的业务在本进程里与主程序一侧对话（Mono 下命名内存文件不跨进程）
    /// </summary>
    public class AssistTests
    {
        public AssistTests()
        {
            // 主程序启动时写下自己的 pid（LoadData.LoadAppConfigData），助手的 ChildControl.LockMaster 读它
            MemoryMappedFilesHelper.WriteMemoryFiles("Ots_ClientInfoData", Json.ToJson(new OtsClientAppInfoModel { pid = Process.GetCurrentProcess().Id }));
        }

        [Fact]
        public void ProcessDetectFace_AnswersTheFacesOfEachFrame_V1AndV2()
        {
            MemoryMappedFilesHelper.WriteMemoryFiles("OTS_FaceDetectConfig", Json.ToJson(new OTS_FaceDetectConfigModel { masterPId = Process.GetCurrentProcess().Id, detectInterval = 100 }));
            var v1 = new Thread(() => ProcessDetectFace.StartDetect("")) { IsBackground = true };
            v1.Start();
            Assert.Equal(2, FacesInFrame(2));
            Assert.Equal(0, FacesInFrame(0));
            v1.Abort();
            v1.Join();
            new Thread(() => ProcessDetectFace.StartDetectV2()) { IsBackground = true }.Start();
            Assert.Equal(2, FacesInFrame(2));
            Assert.Equal(0, FacesInFrame(0));
        }

        /// <summary>
        /// 如 CameraCheckFace：320×240 的帧与帧信息写入内存文件，等 OTS_FaceDetectData 里这一帧的结果（图先写，帧信息后写）
        /// </summary>
        private static int FacesInFrame(int figures)
        {
            var frame = new Bitmap(320, 240);
            using (var g = Graphics.FromImage(frame))
            {
                g.Clear(Color.SlateGray);
                for (var i = 0; i < figures; i++)
                {
                    g.FillEllipse(new SolidBrush(Color.FromArgb(230, 180, 140)), 30 + 150 * i, 50, 90, 120);
                }
            }
            var foc = new OTS_CameraFrameModel { frameId = Guid.NewGuid(), isDetect = false };
            MemoryMappedFilesHelper.WriteMemoryFiles("OTS_CameraFrameBitmap", frame);
            MemoryMappedFilesHelper.WriteMemoryFiles("OTS_CameraFrame", Json.ToJson(foc));
            for (var i = 0; i < 100; i++)
            {
                Thread.Sleep(100);
                var data = Json.ToObject<OTS_FaceDetectDataModel>(MemoryMappedFilesHelper.ReadMemoryFiles<string>("OTS_FaceDetectData"));
                if (data != null && data.frameId == foc.frameId)
                {
                    Assert.True(data.detectState);
                    return data.detectData.Count;
                }
            }
            return -1;
        }

        [Fact]
        public void TxImMemoryFileControl_RegisterTXIMLogsInJoinsGroupAndRelaysMessages()
        {
            // 主程序一侧先开好通道（ClientSession.RegisterTXIM），会话绑定过 exam1
            TxImControl.InitTxim();
            OimMessageData.LocalFilter.Add("exam1");
            var cloud = ITIMCloud.getTIMInstance();
            TxImMemoryFileControl.InitTrtc(new TIMService(cloud));
            new Thread(TxImMemoryFileControl.InitMemoryFile) { IsBackground = true }.Start();
            // 主程序一侧（TxImControl）：登录用户写入 OTS_TimUserData，再下 RegisterTXIM 命令
            MemoryMappedFilesHelper.WriteMemoryFiles(TxImMemoryFileName.OTS_TimUserData, Json.ToJson(new TximOperatorModel { RealUserId = "s01", TenantCode = "demo", sdkAppId = 1400000001, userSig = "sig", groupId = "exam1" }));
            TxImControl.RunFun(TxImFunName.OTS_TimFunRegisterTXIM);
            var text = Json.ToJson(new OimMsgToTxImMsg { OimFilter = "exam1", MsgBody = "{\"messageBody\":\"hi\"}" });
            string relayed = null;
            for (var i = 0; i < 50 && relayed == null; i++)
            {
                Thread.Sleep(200);
                cloud.PushTextMessage("exam1", "oim", text);
                relayed = MemoryMappedFilesHelper.ReadMemoryFiles<string>(TxImMemoryFileName.OTS_TimNowMessage);
            }
            Assert.Equal(1, cloud.GetLoginStatus());
            Assert.Contains(text, Json.ToObject<List<string>>(relayed));
            for (var i = 0; i < 50 && !OimMessageData.messageList.ToArray().Any(m => m.messageBody == "hi"); i++) Thread.Sleep(100);
            Assert.Contains(OimMessageData.messageList.ToArray(), m => m.messageBody == "hi");
            ClientSession.UnInitTIM();
        }

        [Fact]
        public void FPStart_WritesTheProcessFoldersToOtsProcessData()
        {
            new FPBusiness().FPStart();
            var folders = Json.ToObject<List<string>>(MemoryMappedFilesHelper.ReadMemoryFiles<string>("OTS_ProcessData"));
            Assert.Contains(Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName), folders);
        }
    }
}
