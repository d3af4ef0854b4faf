// 替身：CefSharp 的处理器接口（下载、拖拽、右键菜单、请求）与它们方法里的类型，签名同真实库
using System;
using System.Collections.Generic;

namespace CefSharp
{
    public interface IWebBrowser { }
    public interface IBrowser { }
    public interface IFrame { }
    public interface IRequestContext { }
    public interface IContextMenuParams { }
    public interface IRunContextMenuCallback { }
    public interface IDragData { }
    public interface IDownloadItemCallback { }
    public interface ISslInfo { }
    public interface IRequestCallback { }
    public interface IRequestHandler { }

    public interface IMenuModel
    {
        bool Clear();
    }

    public interface IBeforeDownloadCallback : IDisposable
    {
        bool IsDisposed { get; }
        void Continue(string downloadPath, bool showDialog);
    }

    public class DownloadItem
    {
        public bool IsComplete { get; set; }
        public bool IsCancelled { get; set; }
        public string SuggestedFileName { get; set; }
    }

    public class DraggableRegion { }

    public enum CefMenuCommand { NotFound = -1 }

    [Flags]
    public enum CefEventFlags { None = 0 }

    public enum CefErrorCode { None = 0 }

    public interface IDownloadHandler
    {
        void OnBeforeDownload(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IBeforeDownloadCallback callback);
        void OnDownloadUpdated(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IDownloadItemCallback callback);
    }

    public interface IDragHandler
    {
        bool OnDragEnter(IWebBrowser chromiumWebBrowser, IBrowser browser, IDragData dragData, Enums.DragOperationsMask mask);
        void OnDraggableRegionsChanged(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IList<DraggableRegion> regions);
    }

    public interface IContextMenuHandler
    {
        void OnBeforeContextMenu(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model);
        bool OnContextMenuCommand(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, CefMenuCommand commandId, CefEventFlags eventFlags);
        void OnContextMenuDismissed(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame);
        bool RunContextMenu(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model, IRunContextMenuCallback callback);
    }
}

namespace CefSharp.Enums
{
    [Flags]
    public enum DragOperationsMask : uint
    {
        None = 0,
        Every = uint.MaxValue
    }
}

namespace CefSharp.Handler
{
    /// <summary>
    /// 请求处理器基类；证书出错时默认取消请求
    /// </summary>
    public class RequestHandler : IRequestHandler
    {
        protected virtual bool OnCertificateError(IWebBrowser chromiumWebBrowser, IBrowser browser, CefErrorCode errorCode, string requestUrl, ISslInfo sslInfo, IRequestCallback callback)
        {
            return false;
        }
    }
}
