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
        public void OTSHttpService_ServesShippedIndexHtmlAnd404ForOtherPaths()
        {
            Assert.True(OTSHttpService.StartService());
            using (var wc = new WebClient())
            {
                var body = wc.DownloadData(OTSHttpService.ServerHost + "/index.html");
                Assert.Equal(File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OTSClientData", "Page", "index.html")), body);
                Assert.StartsWith("text/html", wc.ResponseHeaders["Content-Type"]);
                var ex = Assert.Throws<WebException>(() => wc.DownloadData(OTSHttpService.ServerHost + "/nothing.html"));
                Assert.Equal(HttpStatusCode.NotFound, ((HttpWebResponse)ex.Response).StatusCode);
            }
        }
    }
}
