// 替身：CefSharp.WinForms.ChromiumWebBrowser（真实库是 Chromium 渲染的浏览器控件）
// 不渲染页面：控件上显示地址和加载结果；Load 真的对地址发 HTTP GET，并依次发出 AddressChanged、LoadingStateChanged（加载中）、
// FrameLoadStart、LoadingStateChanged（加载完）；事件像真实库一样在浏览器自己的线程上发出
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using CefSharp.Internals;

namespace CefSharp.WinForms
{
    public class ChromiumWebBrowser : Control, IWebBrowser
    {
        private readonly List<string> scripts = new List<string>();
        private string loadResult = "";
        private string address;

        public ChromiumWebBrowser(string address, IRequestContext requestContext = null)
        {
            this.address = address;
        }

        public BrowserSettings BrowserSettings { get; set; }
        public IRequestHandler RequestHandler { get; set; }
        public IContextMenuHandler MenuHandler { get; set; }
        public IDragHandler DragHandler { get; set; }
        public IDownloadHandler DownloadHandler { get; set; }
        public JavascriptObjectRepository JavascriptObjectRepository { get; } = new JavascriptObjectRepository();

        /// <summary>
        /// 按执行顺序保存的脚本（ExecuteScriptAsync / EvaluateScriptAsync）
        /// </summary>
        public string[] Scripts
        {
            get { lock (scripts) { return scripts.ToArray(); } }
        }

        public event EventHandler<AddressChangedEventArgs> AddressChanged;
        public event EventHandler<LoadingStateChangedEventArgs> LoadingStateChanged;
        public event EventHandler<FrameLoadStartEventArgs> FrameLoadStart;

        internal void AddScript(string script)
        {
            lock (scripts)
            {
                scripts.Add(script);
            }
        }

        public void Load(string url)
        {
            address = url;
            ShowState("加载中");
            new Thread(() =>
            {
                AddressChanged?.Invoke(this, new AddressChangedEventArgs(url));
                LoadingStateChanged?.Invoke(this, new LoadingStateChangedEventArgs(true));
                FrameLoadStart?.Invoke(this, new FrameLoadStartEventArgs(TransitionType.Explicit));
                var result = "";
                if (url != null && url.StartsWith("http", StringComparison.OrdinalIgnoreCase))
                {
                    try
                    {
                        using (var client = new WebClient())
                        {
                            result = client.DownloadData(url).Length + " 字节";
                        }
                    }
                    catch (Exception ex)
                    {
                        result = ex.Message;
                    }
                }
                ShowState(result);
                LoadingStateChanged?.Invoke(this, new LoadingStateChangedEventArgs(false));
            }) { IsBackground = true, Name = "CefStandInLoad" }.Start();
        }

        private void ShowState(string state)
        {
            loadResult = state;
            try
            {
                if (IsHandleCreated)
                {
                    BeginInvoke((Action)Invalidate);
                }
            }
            catch (InvalidOperationException) { }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // 真实控件在句柄建好后才开始加载初始地址
            if (!string.IsNullOrEmpty(address))
            {
                BeginInvoke((Action)(() => Load(address)));
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.Clear(Color.White);
            TextRenderer.DrawText(e.Graphics, address + "\r\n" + loadResult, Font, ClientRectangle, Color.Black,
                TextFormatFlags.WordBreak | TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }
}

namespace CefSharp
{
    public class AddressChangedEventArgs : EventArgs
    {
        public AddressChangedEventArgs(string address)
        {
            Address = address;
        }
        public string Address { get; private set; }
    }

    public class LoadingStateChangedEventArgs : EventArgs
    {
        public LoadingStateChangedEventArgs(bool isLoading)
        {
            IsLoading = isLoading;
        }
        public bool IsLoading { get; private set; }
    }

    public class FrameLoadStartEventArgs : EventArgs
    {
        public FrameLoadStartEventArgs(TransitionType transitionType)
        {
            TransitionType = transitionType;
        }
        public TransitionType TransitionType { get; private set; }
    }

    public enum TransitionType
    {
        Explicit = 1,
        ForwardBack = 0x01000000
    }
}
