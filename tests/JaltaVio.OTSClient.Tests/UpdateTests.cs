using JaltaVio.OTSClient.AppData;
using JaltaVio.OTSClient.Update.AutoUpdateHelper;
using JaltaVio.OTSClient.Utils.Net;
using System;
using System.IO;
using System.Net;
using System.Text;
using Xunit;

namespace JaltaVio.OTSClient.Tests
{
    public class UpdateTests
    {
        [Fact]
        public void NeedUpdata_ListsFileWhoseMd5DiffersButNotEqualOne()
        {
            var md5 = CommonUnitity.GetMD5HashFromFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "JaltaVio.OTSClient.Update.dll"));
            var manifest = "";
            var port = FreePort.FindNextAvailableTCPPort(56200);
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            listener.BeginGetContext(Answer, null);
            void Answer(IAsyncResult ar)
            {
                var context = listener.EndGetContext(ar);
                listener.BeginGetContext(Answer, null);
                var body = Encoding.UTF8.GetBytes(manifest);
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
            AppConfigData.updateServerUrl = $"http://127.0.0.1:{port}/AutoupdateService.json";
            string Item(string fileMd5) => $"[{{\"Path\":\"JaltaVio.OTSClient.Update._dll\",\"Url\":\"http://127.0.0.1:{port}/JaltaVio.OTSClient.Update._dll\",\"LastVer\":\"1.0\",\"Size\":1,\"FileMD5\":\"{fileMd5}\",\"NeedRestart\":true}}]";

            manifest = Item(md5);
            var au = new AutoUpdater();
            au.LoadConfig();
            Assert.False(au.needUpdata());

            manifest = Item(new string('0', 32));
            au = new AutoUpdater();
            au.LoadConfig();
            Assert.True(au.needUpdata());
            listener.Stop();
        }
    }
}
