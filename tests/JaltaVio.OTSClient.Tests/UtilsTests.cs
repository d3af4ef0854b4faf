using JaltaVio.OTSClient.Utils;
using JaltaVio.OTSClient.Utils.Net;
using System;
using System.Linq;
using System.Net;
using System.Threading;
using Xunit;

// 程序的状态多为静态，测试依次运行
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace JaltaVio.OTSClient.Tests
{
    public class UtilsTests
    {
        [Fact]
        public void MemoryFile_ListenerReceivesWhatWriterPutsThereOnce()
        {
            var name = "UtilsTests_" + Guid.NewGuid().ToString("N");
            var file = MemoryMappedFilesHelper.initMemoryFile(name);
            var received = new System.Collections.Concurrent.ConcurrentQueue<object>();
            MemoryMappedFilesHelper.AddMemoryFileListener(name, (file, data) => received.Enqueue(data));
            Thread.Sleep(200);
            Assert.True(MemoryMappedFilesHelper.WriteMemoryFiles(name, "来自写方的数据"));
            for (var i = 0; i < 50 && received.IsEmpty; i++) Thread.Sleep(100);
            Thread.Sleep(500);
            Assert.Equal(new object[] { "来自写方的数据" }, received.ToArray());
            // 监听线程读完一份、还在休眠时关闭监听：线程停下，以后写入的不再收到
            MemoryMappedFilesHelper.WriteMemoryFiles(name, "第二份");
            Thread.Sleep(30);
            MemoryMappedFilesHelper.RemoveMemoryFileListener(name);
            Thread.Sleep(500);
            MemoryMappedFilesHelper.WriteMemoryFiles(name, "关闭监听后写入的");
            Thread.Sleep(500);
            Assert.Equal(enumMemoryFileListenerState.stoped, file.ListenerState);
            Assert.DoesNotContain("关闭监听后写入的", received);
            MemoryMappedFilesHelper.DisposeMemoryFile(name);
        }

        [Fact]
        public void CookiesHelper_SavesSessionCookiesAndLoadsThemBack()
        {
            var uri = new Uri("http://127.0.0.1/");
            CookiesHelper.ClearCookie();
            CookiesHelper.AddCookie(uri, new Cookie("JSESSIONID", "abc123"));
            CookiesHelper.Cookies = null;
            Assert.Equal("abc123", CookiesHelper.GetCookies().GetCookies(uri)["JSESSIONID"].Value);
            CookiesHelper.Cookies = new CookieContainer(); // 刚启动时的空容器
            Assert.Equal("abc123", CookiesHelper.GetCookies().GetCookies(uri)["JSESSIONID"].Value);
        }
    }
}
