using JaltaVio.OTSClient.Service;
using System;
using System.IO;
using System.Net;
using Xunit;

namespace JaltaVio.OTSClient.Tests
{
    public class ServiceTests
    {
        [Fact]
        public void OTSHttpService_ServesShippedPageFilesAnd404ForOtherPaths()
        {
            // 资源库在第一次启动服务时按 Page 下的文件（含子目录）建立
            var data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OTSClientData");
            Directory.CreateDirectory(Path.Combine(data, "Page", "js"));
            File.WriteAllText(Path.Combine(data, "Page", "js", "exam.js"), "var exam = 1;");
            File.Delete(Path.Combine(data, "AppResource.otsdb"));
            try
            {
                Assert.True(OTSHttpService.StartService());
                using (var wc = new WebClient())
                {
                    var body = wc.DownloadData(OTSHttpService.ServerHost + "/index.html");
                    Assert.Equal(File.ReadAllBytes(Path.Combine(data, "Page", "index.html")), body);
                    Assert.StartsWith("text/html", wc.ResponseHeaders["Content-Type"]);
                    Assert.Equal("var exam = 1;", wc.DownloadString(OTSHttpService.ServerHost + "/js/exam.js"));
                    var ex = Assert.Throws<WebException>(() => wc.DownloadData(OTSHttpService.ServerHost + "/nothing.html"));
                    Assert.Equal(HttpStatusCode.NotFound, ((HttpWebResponse)ex.Response).StatusCode);
                }
            }
            finally
            {
                Directory.Delete(Path.Combine(data, "Page", "js"), true);
                File.Delete(Path.Combine(data, "AppResource.otsdb"));
            }
        }
    }
}
