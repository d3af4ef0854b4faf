using JaltaVio.OTSClient.AppData;
using JaltaVio.OTSClient.Facade.OTSService;
using JaltaVio.OTSClient.Model.Api.OTSBusiness;
using JaltaVio.OTSClient.Model.Api.OTSService.BaseModel;
using JaltaVio.OTSClient.Utils;
using JaltaVio.OTSClient.Utils.Extend;
using System;
using System.Drawing;
using System.Net;
using System.Windows.Forms;

namespace JaltaVio.OTSClient.Business.OperationSubject
{
    /// <summary>
    /// 页面的文件操作：截图、上传、下载（上传走 OTSExam 的上传接口）
    /// </summary>
    public static class OperationFile
    {
        /// <summary>
        /// 截取主屏幕，图片暂存等待确认上传
        /// </summary>
        public static string PrintScreen()
        {
            Rectangle bounds = Screen.PrimaryScreen.Bounds;
            using (var bitmap = new Bitmap(bounds.Width, bounds.Height))
            {
                using (var g = Graphics.FromImage(bitmap))
                {
                    g.CopyFromScreen(bounds.Location, Point.Empty, bounds.Size);
                }
                ScreenshotData.screenshotBase64 = bitmap.BitmapToBase64();
            }
            return ScreenshotData.screenshotBase64;
        }

        /// <summary>
        /// 确认上传截图
        /// </summary>
        public static UploadFileDataModel ConfirmUploadScreenshot()
        {
            return OTSExam.UploadImgToServer(ScreenshotData.screenshotBase64);
        }

        /// <summary>
        /// 选择文件上传
        /// </summary>
        public static OTSResultData<UploadFileDataModel> UploadFile()
        {
            using (var dialog = new OpenFileDialog())
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                    return new OTSResultData<UploadFileDataModel> { error = "已取消", status = -1 };
                return OTSExam.UploadFileToServerByPath(dialog.FileName);
            }
        }

        /// <summary>
        /// 下载文件到用户选择的位置：SUCCESSFUL / CANCEL / 出错信息
        /// </summary>
        public static string DownLoadFileByUrl(string url, string fileName, ref string filePath)
        {
            using (var dialog = new SaveFileDialog { FileName = fileName })
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                    return "CANCEL";
                try
                {
                    using (var wc = new WebClient())
                    {
                        wc.DownloadFile(url, dialog.FileName);
                    }
                    filePath = dialog.FileName;
                    return "SUCCESSFUL";
                }
                catch (Exception ex)
                {
                    LogHelper.WriteErrorLog("DownLoadFileByUrl", 8, ex, url);
                    return ex.Message;
                }
            }
        }
    }
}
