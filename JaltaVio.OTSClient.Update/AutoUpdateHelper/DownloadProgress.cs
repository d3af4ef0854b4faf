using JaltaVio.OTSClient.Utils;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;

namespace JaltaVio.OTSClient.Update.AutoUpdateHelper
{
    /// <summary>
    /// 下载进度窗体：逐个下载文件到程序目录，原文件留作 .old 供回滚，下载后校验 MD5
    /// </summary>
    public class DownloadProgress : Form
    {
        private readonly List<DownloadFileInfo> downloadFileList;
        private readonly Label labelFile = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };
        private readonly ProgressBar progressBar = new ProgressBar { Dock = DockStyle.Bottom };
        private Exception downloadError;

        public DownloadProgress(List<DownloadFileInfo> downloadFileListTemp)
        {
            downloadFileList = downloadFileListTemp;
            Text = "程序更新";
            ClientSize = new Size(400, 90);
            StartPosition = FormStartPosition.CenterScreen;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            Controls.Add(labelFile);
            Controls.Add(progressBar);
            Shown += (s, e) => ThreadPool.QueueUserWorkItem(ProcDownload);
        }

        /// <summary>
        /// 下载出错时把异常交给调用方（AutoUpdater.Update 捕获后回滚）
        /// </summary>
        public new DialogResult ShowDialog()
        {
            DialogResult result = base.ShowDialog();
            if (downloadError != null)
            {
                throw downloadError;
            }
            return result;
        }

        private void ProcDownload(object o)
        {
            int total = downloadFileList.Count;
            try
            {
                while (downloadFileList.Count > 0)
                {
                    DownloadFileInfo file = downloadFileList[0];
                    string filePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file.FileFullName.Replace("._", ".").Replace('\\', Path.DirectorySeparatorChar));
                    Invoke((Action)(() =>
                    {
                        labelFile.Text = "正在下载：" + file.FileFullName;
                        progressBar.Value = (total - downloadFileList.Count) * 100 / total;
                    }));
                    CommonUnitity.gdownloadFileList.Add(file);
                    Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                    if (File.Exists(filePath + ".old"))
                    {
                        File.Delete(filePath + ".old");
                    }
                    if (File.Exists(filePath))
                    {
                        File.Move(filePath, filePath + ".old");
                    }
                    using (WebClient wc = new WebClient())
                    {
                        wc.DownloadFile(file.DownloadUrl, filePath);
                    }
                    if (CommonUnitity.GetMD5HashFromFile(filePath) != file.FileMD5)
                    {
                        throw new Exception("文件校验失败：" + file.FileFullName);
                    }
                    downloadFileList.RemoveAt(0);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrorLog("DownloadProgress.ProcDownload()", ex);
                downloadError = ex;
            }
            BeginInvoke((Action)(() =>
            {
                DialogResult = downloadError == null ? DialogResult.OK : DialogResult.Cancel;
                Close();
            }));
        }
    }
}
