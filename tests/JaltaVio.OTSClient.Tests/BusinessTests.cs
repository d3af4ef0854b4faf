using JaltaVio.OTSClient.AppData;
using JaltaVio.OTSClient.Business.OTSApi;
using JaltaVio.OTSClient.Business.StartRun;
using JaltaVio.OTSClient.Business.TakePhoto;
using JaltaVio.OTSClient.Model.Api.ManageService.BaseModel;
using JaltaVio.OTSClient.Model.Api.OTSService;
using JaltaVio.OTSClient.Model.Api.OTSService.BaseModel;
using JaltaVio.OTSClient.Model.App.AppModel;
using JaltaVio.OTSClient.Utils;
using JaltaVio.OTSClient.Utils.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Xunit;

namespace JaltaVio.OTSClient.Tests
{
    public class BusinessTests
    {
        [Fact]
        public void RandomTakePhotoTime_LiesInsidePaperTimeBeforeTheEndGap()
        {
            const int minute = 60 * 1000;
            ExamTakePhoto.randomTakePhotoTime(Json.ToJson(new OTSResultData<string>
            {
                status = 1,
                data = Json.ToJson(new { paperTime = 60, autoPhotoTimes = 5, minimumCommitTime = 20, takePhotoInMinimumCommitTime = 2, useTime = 0, photoInPocessTest = 0, userFaceImageUrl = "", answerPaperRecordId = "r1", arrangementId = "a1" })
            }));
            var times = TakePhotoData.takePhotoMilliseconds;
            Assert.True(TakePhotoData.isTakePhoto);
            Assert.Equal(5, times.Count);
            Assert.True(times.Take(2).All(t => t > 0 && t < 17 * minute), "最小交卷时间内的照片在其结束前 3 分钟之前");
            Assert.True(times.All(t => t > 0 && t < 57 * minute), "照片在考试结束前 3 分钟之前");
            Assert.Equal(times.OrderBy(t => t), times);
        }

        [Fact]
        public void Login_GoesToTheHostOfTheUsersBalancingGroup()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var host = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var http = new HttpListener();
            http.Prefixes.Add(host + "/");
            http.Start();
            var paths = new List<string>();
            http.BeginGetContext(Answer, null);
            void Answer(IAsyncResult ar)
            {
                var ctx = http.EndGetContext(ar);
                lock (paths) paths.Add(ctx.Request.Url.AbsolutePath);
                var body = Encoding.UTF8.GetBytes("{\"status\":1,\"error\":\"\",\"data\":{\"reason\":\"passwordError\",\"succeeded\":false}}");
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
                http.BeginGetContext(Answer, null);
            }

            LoadData.LoadOTSAPi();
            AppConfigData.schoolCode = "test";
            AppConfigData.balancingOTSServer = new ots_tab_config_school_balancingOTSServer { isBalancingOTSServer = 1, userGroupCount = 3 };
            ApiMap.OTSApi.ApiHost = host + "/none";
            ApiMap.OTSApi.ApiHostList = Enumerable.Range(0, 3).Select(g => new OTSHostItem { otsHost = host + "/g" + g, BalancingGroup = g.ToString() }).ToList();
            var group = Encoding.UTF8.GetBytes(SecurityHelper.GetStrMD5("STUDENT01")).Sum(b => b) % 3;

            var re = OTSAccessManagementBusiness.login(new ParamsOTSUserLogin { name = "student01", pass = "123456" });
            http.Stop();
            Assert.Equal("passwordError", re.data.reason);
            Assert.Equal(host + "/g" + group, ApiMap.OTSApi.ApiHost);
            Assert.Contains("/g" + group + "/auth/ots", paths);
        }

        [Fact]
        public void ManageRequest_KeepsTextContainingNull_AndSendsNullAsEmpty()
        {
            var body = Json.ToJson(new ManageRequestData<string> { SchoolCode = "test", ParamData = "Ab+nullCd==" }.ToString());
            Assert.Equal("Ab+nullCd==", (string)body.ParamData);
            Assert.Equal("", (string)body.Finger);
        }
    }
}
