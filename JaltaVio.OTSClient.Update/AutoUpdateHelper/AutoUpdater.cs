/*
 * Compares the application folder against a server manifest and, when they differ, downloads the
 * changed files through a progress dialog, then restarts or rolls back. LoadConfig must run first
 * because needUpdata and Update read the config it loads. needUpdata must run before Update
 * because it fills serverJson and, through CreateLocaFile, the local file list that Update
 * compares against. Files are matched by manifest path and count as changed when their MD5 differs
 * or the path is absent locally. The fields config, serverJson, bNeedRestart and bDownload carry
 * state between calls, and a failed Update falls into RollBack, which restores backups and ends
 * the process.
 */
using JaltaVio.OTSClient.AppData;
using JaltaVio.OTSClient.Utils;
using JaltaVio.OTSClient.Utils.GlobalLog;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;
using System.Windows.Forms;

namespace JaltaVio.OTSClient.Update.AutoUpdateHelper
{
    public delegate void ShowHandler(bool bShow);

    /// <summary>
    /// 自动更新帮助类
    /// </summary>
    public class AutoUpdater
    {
        /// <summary>
        /// Raised asynchronously from Update once at least one file is queued for download, before
        /// the progress dialog opens.
        /// </summary>
        public delegate void ShowAndHideHandler();
        /// <summary>
        /// 显示和隐藏窗体的事件
        /// </summary>
        public event ShowHandler OnShow;
        /// <summary>
        /// 显示和隐藏的委托
        /// </summary>
        public event ShowAndHideHandler ShowAndHide;

        #region 私有变量
        /// <summary>
        /// 配置信息
        /// </summary>
        private Config config;
        /// <summary>
        /// 是否需要重启
        /// </summary>
        private bool bNeedRestart;
        /// <summary>
        /// 是否需要下载
        /// </summary>
        private bool bDownload;
        #endregion

        #region 公有变量
        //记录文件存储路径
        private string outPath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;

        //记录文件名
        private string updateJson = "AutoupdateService.json";

        //存储从服务器拿到的json数据
        private string serverJson = "";

        //记录本次要下载的文件列表
        public static List<DownloadFileInfo> downloadFileListTemp;

        //记录需要拼接的文件
        private string newfilepath = string.Empty;
        #endregion

        /// <summary>
        /// Does no work; config stays null until LoadConfig runs, so needUpdata and Update must not
        /// be called before it.
        /// </summary>
        public AutoUpdater()
        {
           
        }

        /// <summary>
        /// 加载客户端配置信息
        /// </summary>
        public void LoadConfig()
        {
            // Every method here logs through a parameter object named after the method: an enter
            // entry, run entries for individual values, and an out-run entry at the end.
            WriteGloablLogParam gloablLogPararm = new WriteGloablLogParam("AutoUpdater.loadConfig()");
            GlobalLogHelper.WriteGloablLog(gloablLogPararm, NowGlobalLogState.NowCreateEnter, "AutoUpdater.loadConfig()开始加载", null);
            //从配置文件从把文件列表拿出来  服务器上面的json文件
            config = Config.LoadConfig(AppConfigData.updateServerUrl);
            // The loaded config supplies ServerUrl for the manifest download and the
            // UpdateFileList that CreateLocaFile later appends to.
            GlobalLogHelper.WriteGloablLog(gloablLogPararm, NowGlobalLogState.NowCreateRun, "config", null,new GlobalLogParamModel("config",config));
            GlobalLogHelper.WriteGloablLog(gloablLogPararm, NowGlobalLogState.NowCreateOutRun, "AutoUpdater.loadConfig()运行结束", null);
        }

        /// <summary>
        /// 判断是否需要更新程序
        /// </summary>
        /// <returns></returns>
        public bool needUpdata()
        {
            // Returns true as soon as it finds the first remote entry that is missing locally or
            // has a different MD5, leaving later entries unchecked. Returns false when all entries
            // match, or when any step throws, since the catch swallows the exception.
            WriteGloablLogParam gloablLogPararm = new WriteGloablLogParam("AutoUpdater.needUpdata()");
            GlobalLogHelper.WriteGloablLog(gloablLogPararm, NowGlobalLogState.NowCreateEnter, "AutoUpdater.needUpdata()开始加载", null);
            try
            {
                //创建本地文件记录表
                CreateLocaFile();

                // The text fetched here stays in serverJson so Update can parse the same manifest
                // again without another request.
                WebClient wc = new WebClient();
                //获取服务下的json 读取出来存到serverJson变量中，取出json数据  从下面的链接下载文件
                serverJson = wc.DownloadString(config.ServerUrl);
                GlobalLogHelper.WriteGloablLog(gloablLogPararm, NowGlobalLogState.NowCreateRun, "serverJson", null, new GlobalLogParamModel("serverJson", serverJson));
                wc.Dispose();
                //解析json数据
                Dictionary<string, RemoteFile> listRemotFile = ParseRemoteJson(serverJson);
                GlobalLogHelper.WriteGloablLog(gloablLogPararm, NowGlobalLogState.NowCreateRun, "listRemotFile", null, new GlobalLogParamModel("listRemotFile", listRemotFile));
                List<DownloadFileInfo> downloadList = new List<DownloadFileInfo>();
                foreach (var item in listRemotFile)
                {
                    // Paths are compared with ordinal, case-sensitive string equality. The server
                    // manifest must therefore use the form CreateLocaFile produces, with backslash
                    // separators and the underscore-marked extension, e.g. bin\x._dll.
                    LocalFile file = config.UpdateFileList.FirstOrDefault(t => t.Path == item.Value.Path);
                    if (file != null)
                    {
                        GlobalLogHelper.WriteGloablLog(gloablLogPararm, NowGlobalLogState.NowCreateRun, "file", null, new GlobalLogParamModel("file", file));

                        // An MD5 mismatch counts as a change whatever the version numbers say. The
                        // local entry's LastVer and Size are overwritten with the server values
                        // before returning.
                        if (file.FileMD5 != item.Value.FileMD5)
                        {
                            downloadList.Add(new DownloadFileInfo(item.Value.Url, file.Path, item.Value.LastVer, item.Value.Size, item.Value.FileMD5));
                            file.LastVer = item.Value.LastVer;
                            file.Size = item.Value.Size;
                            if (item.Value.NeedRestart)
                            {
                                bNeedRestart = true;
                            }
                            // Returning here means this method sees only the first changed file's
                            // NeedRestart flag; Update later walks every entry and can set
                            // bNeedRestart for the others.
                            return true;
                        }
                    }
                    else
                    {
                        // A remote path with no local counterpart is a new file and is queued
                        // under the server's path.
                        downloadList.Add(new DownloadFileInfo(item.Value.Url, item.Value.Path, item.Value.LastVer, item.Value.Size, item.Value.FileMD5));
                        GlobalLogHelper.WriteGloablLog(gloablLogPararm, NowGlobalLogState.NowCreateRun, "downloadList", null, new GlobalLogParamModel("downloadList", downloadList));
                        if (item.Value.NeedRestart)
                        {
                            bNeedRestart = true;
                        }
                        return true;
                    }
                }
                GlobalLogHelper.WriteGloablLog(gloablLogPararm, NowGlobalLogState.NowCreateOutRun, "AutoUpdater.needUpdata()运行结束", null);
            }
            catch (Exception e)
            {
                // Any failure, including a repeated path in the manifest or an unreachable server,
                // lands here and is reported to the caller as no update needed.
                LogHelper.WriteErrorLog("needUpdata", LogSourcePlatform.LOG_SOURCE_CLIENT, e);
                GlobalLogHelper.WriteGloablLog(gloablLogPararm, NowGlobalLogState.NowCreateOutRun, "AutoUpdater.needUpdata()出现异常", e);
            }
            return false;
        }

        /// <summary>
        /// 更新程序
        /// </summary>
        public void Update()
        {
            // Rebuilds the full download list from the serverJson saved by needUpdata, then shows
            // the download dialog if anything was queued. Any exception triggers RollBack, which
            // exits the process, so the closing log entry is reached only on success or when
            // nothing needed downloading.
            WriteGloablLogParam gloablLogPararm = new WriteGloablLogParam("AutoUpdater.Update()");
            GlobalLogHelper.WriteGloablLog(gloablLogPararm, NowGlobalLogState.NowCreateEnter, "AutoUpdater.Update()开始加载", null);
            try
            {
                //解析json数据
                Dictionary<string, RemoteFile> listRemotFile = ParseRemoteJson(serverJson);
                GlobalLogHelper.WriteGloablLog(gloablLogPararm, NowGlobalLogState.NowCreateRun, "serverJson", null, new GlobalLogParamModel("serverJson", serverJson));
                GlobalLogHelper.WriteGloablLog(gloablLogPararm, NowGlobalLogState.NowCreateRun, "listRemotFile", null, new GlobalLogParamModel("listRemotFile", listRemotFile));

                List<DownloadFileInfo> downloadList = new List<DownloadFileInfo>();
                List<LocalFile> listLocalFile = new List<LocalFile>();
                // Unlike needUpdata, this loop does not stop at the first change; e.g. with three
                // remote entries, of which one is new and one has a changed MD5, two
                // DownloadFileInfo items are queued.
                foreach (var item in listRemotFile)
                {
                    LocalFile file = config.UpdateFileList.FirstOrDefault(t => t.Path == item.Value.Path);
                    GlobalLogHelper.WriteGloablLog(gloablLogPararm, NowGlobalLogState.NowCreateRun, "本地file", null, new GlobalLogParamModel("file", file));

                    if (file != null)
                    {
                        if (file.FileMD5 != item.Value.FileMD5)
                        {
                            GlobalLogHelper.WriteGloablLog(gloablLogPararm, NowGlobalLogState.NowCreateRun, "file.FileMD5 != item.Value.FileMD5", null);
                            downloadList.Add(new DownloadFileInfo(item.Value.Url, file.Path, item.Value.LastVer, item.Value.Size, item.Value.FileMD5));
                            GlobalLogHelper.WriteGloablLog(gloablLogPararm, NowGlobalLogState.NowCreateRun, "downloadList", null, new GlobalLogParamModel("downloadList", downloadList));

                            // LocalFile is a reference type, so these writes change the entry
                            // stored inside config.UpdateFileList itself.
                            file.LastVer = item.Value.LastVer;
                            file.Size = item.Value.Size;
                            if (item.Value.NeedRestart)
                            {
                                bNeedRestart = true;
                            }
                            // bDownload is only ever set to true, never cleared, so once set it
                            // stays true for later calls on the same instance.
                            bDownload = true;
                        }
                    }
                    else
                    {
                        GlobalLogHelper.WriteGloablLog(gloablLogPararm, NowGlobalLogState.NowCreateRun, "file.FileMD5= item.Value.FileMD5", null);
                        downloadList.Add(new DownloadFileInfo(item.Value.Url, item.Value.Path, item.Value.LastVer, item.Value.Size, item.Value.FileMD5));
                        GlobalLogHelper.WriteGloablLog(gloablLogPararm, NowGlobalLogState.NowCreateRun, "downloadList", null, new GlobalLogParamModel("downloadList", downloadList));

                        if (item.Value.NeedRestart)
                        {
                            bNeedRestart = true;
                        }
                        bDownload = true;
                    }

                }
                // Published through a static field so other code can read the current download
                // list without a reference to this instance; it is replaced even when the list is
                // empty.
                downloadFileListTemp = downloadList;

                if (bDownload)
                {
                    GlobalLogHelper.WriteGloablLog(gloablLogPararm, NowGlobalLogState.NowCreateRun, "bDownload=true准备进行更新", null);
                    if (ShowAndHide != null)
                    {
                        GlobalLogHelper.WriteGloablLog(gloablLogPararm, NowGlobalLogState.NowCreateRun, "进入委托，退出主进程", null, new GlobalLogParamModel("ShowAndHide", ShowAndHide));
                        // BeginInvoke runs the handler on a thread-pool thread, so Update goes on
                        // to the download without waiting for it. Delegate BeginInvoke requires a
                        // single target, so with several subscribers it throws and the catch below
                        // rolls back.
                        ShowAndHide.BeginInvoke(null, null);
                    }
                    foreach (LocalFile file in listLocalFile)
                    {
                        string filePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file.Path);
                        if (File.Exists(filePath))
                        {
                            File.Delete(filePath);
                        }
                    }
                    //开始下载文件
                    StartDownload(downloadList);
                }
            }
            catch (Exception ee)
            {
                LogHelper.WriteErrorLog("Update", LogSourcePlatform.LOG_SOURCE_CLIENT, ee);
                GlobalLogHelper.WriteGloablLog(gloablLogPararm, NowGlobalLogState.NowCreateRun, "Update出现异常", ee);
                // Rolling back restores .old backups for whatever was downloaded and then
                // terminates the application.
                RollBack();
            }
            GlobalLogHelper.WriteGloablLog(gloablLogPararm, NowGlobalLogState.NowCreateOutRun, "Update退出", null);
        }

        /// <summary>
        /// 回滚
        /// </summary>
        public void RollBack()
        {
            // Walks the files recorded in CommonUnitity.gdownloadFileList, turns each stored name
            // back into its real path and restores it from its .old copy. The process then exits
            // with code 0 whether the restore succeeded or not.
            WriteGloablLogParam gloablLogPararm = new WriteGloablLogParam("AutoUpdater.RollBack()");
            GlobalLogHelper.WriteGloablLog(gloablLogPararm, NowGlobalLogState.NowCreateEnter, "AutoUpdater.RollBack()开始加载", null);
            foreach (var file in CommonUnitity.gdownloadFileList)//copy本次下载到的文件
            {
                // ExtensionWithoutUnderline undoes the underscore marking, e.g. bin\x._dll becomes
                // bin\x.dll. Backslashes are converted to the platform separator before the path
                // is combined with the application folder.
                string oldPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ExtensionWithoutUnderline(file.FileFullName).Replace('\\', Path.DirectorySeparatorChar));
                GlobalLogHelper.WriteGloablLog(gloablLogPararm, NowGlobalLogState.NowCreateEnter, "oldPath", null, new GlobalLogParamModel("oldPath", oldPath));

                try
                {
                    // A trailing underscore is trimmed so the backup name built next comes from
                    // the path without it.
                    if (oldPath.EndsWith("_"))
                    {
                        oldPath = oldPath.Substring(0, oldPath.Length - 1);
                    }
                    MoveFolderToOld(oldPath + ".old", oldPath);
                }
                catch (Exception e)
                {
                    //如果在回滚操作过程中发生异常，就直接强制关闭程序。
                    LogHelper.WriteErrorLog("RollBack()", LogSourcePlatform.LOG_SOURCE_CLIENT, e);
                    GlobalLogHelper.WriteGloablLog(gloablLogPararm, NowGlobalLogState.NowCreateOutRun, "AutoUpdater.RollBack()回滚出现异常后退出程序", e);
                    // Exiting on the first failed restore leaves any later files in the list
                    // unrestored.
                    Environment.Exit(0);
                }
            }
            GlobalLogHelper.WriteGloablLog(gloablLogPararm, NowGlobalLogState.NowCreateOutRun, "AutoUpdater.RollBack()回滚结束后直接退出程序", null);
            Environment.Exit(0);
        }

        /// <summary>
        /// 创建本地文件记录表
        /// </summary>
        public void CreateLocaFile()
        {
            // Rebuilds the local manifest: each file found under the application folder is hashed
            // and appended to config.UpdateFileList, and the whole list is written as JSON to
            // AutoupdateService.json. Entries are appended, not replaced, so every call adds to
            // whatever the list already holds.
            WriteGloablLogParam gloablLogPararm = new WriteGloablLogParam("AutoUpdater.CreateLocaFile()");
            GlobalLogHelper.WriteGloablLog(gloablLogPararm, NowGlobalLogState.NowCreateEnter, "AutoUpdater.CreateLocaFile()开始加载", null);
            try
            {
                //获取服务器文件远程位置
                string remoteUrl = config.ServerUrl.Substring(0, config.ServerUrl.LastIndexOf('/') + 1);
                // remoteUrl keeps everything up to and including the last slash of ServerUrl, e.g.
                // updates/list.json gives updates/, and each file's Url is that prefix plus its
                // relative path.
                GlobalLogHelper.WriteGloablLog(gloablLogPararm, NowGlobalLogState.NowCreateRun, "remoteUrl", null, new GlobalLogParamModel("remoteUrl", remoteUrl));
               
                //获取要记录的文件目录
                string path = outPath.Replace("/", Path.DirectorySeparatorChar.ToString()).Replace(@"//", @"\");
                GlobalLogHelper.WriteGloablLog(gloablLogPararm, NowGlobalLogState.NowCreateRun, "path", null, new GlobalLogParamModel("path", path));

                //先判断OutPutClient文件夹中是否有记录文件，有的话就先删除
                if (File.Exists($@"{path}\{updateJson}"))
                {
                    // The old record is deleted before the scan so it is not itself hashed and
                    // listed as a local file.
                    GlobalLogHelper.WriteGloablLog(gloablLogPararm, NowGlobalLogState.NowCreateRun, "存在updateJson", null,new GlobalLogParamModel("updateJson",$@"{path}\{updateJson}"));
                    //存在则删除
                    File.Delete($@"{path}\{updateJson}");
                }

                //设置记录文件保存路径
                string savepath = $@"{path}\{updateJson}";
                GlobalLogHelper.WriteGloablLog(gloablLogPararm, NowGlobalLogState.NowCreateRun, "savepath", null, new GlobalLogParamModel("savepath", savepath));
                //拿到outputClient的目录下全部json文件
                List<string> allfiles = Directory.GetFiles(path, "*.json", SearchOption.AllDirectories).ToList();
                //在拿outputClient的目录下全部文件
                GlobalLogHelper.WriteGloablLog(gloablLogPararm, NowGlobalLogState.NowCreateRun, "allfiles", null, new GlobalLogParamModel("allfiles", allfiles));

                // AllDirectories makes both scans recursive, so files in every subfolder of the
                // application folder are included.
                allfiles.AddRange(Directory.GetFiles(path, "*.*", SearchOption.AllDirectories).ToList());//本地文件

                // Only the first matching path is removed; when nothing matches, FirstOrDefault
                // gives null and Remove(null) just returns false.
                allfiles.Remove(allfiles.FirstOrDefault(p => p.Contains(@"OTSClientData\Log.otsdb")));

                //循环这个outputClient目录下的json和文件,进行遍历
                foreach (string filename in allfiles)
                {
                    // Each file has its own try, so one unreadable or locked file, or one whose
                    // relative path has no dot, is skipped without stopping the scan.
                    try
                    {
                        //存在该文件
                        if (File.Exists(filename))
                        {
                            //获取文件信息
                            FileVersionInfo finfo = FileVersionInfo.GetVersionInfo(filename);
                            GlobalLogHelper.WriteGloablLog(gloablLogPararm, NowGlobalLogState.NowCreateRun, "info", null, new GlobalLogParamModel("info", finfo));

                            //读取文件大小
                            FileInfo file = new FileInfo(filename);
                            GlobalLogHelper.WriteGloablLog(gloablLogPararm, NowGlobalLogState.NowCreateRun, "finfo", null, new GlobalLogParamModel("finfo", file));

                            // Stripping the folder prefix gives the relative path: with path
                            // C:\App\ and file C:\App\bin\x.dll this yields bin\x.dll. The next
                            // check drops a leading separator in case path lacked a trailing one.
                            string fileName = finfo.FileName.Replace(path, "");
                            GlobalLogHelper.WriteGloablLog(gloablLogPararm, NowGlobalLogState.NowCreateRun, "filename", null, new GlobalLogParamModel("filename", fileName));

                            if (fileName.Substring(0, 1) == Path.DirectorySeparatorChar.ToString())
                            {
                                fileName = fileName.Remove(0, 1);
                            }
                            //对文件名称进行拼接，拼接成程序中的文件名（目录分隔符同服务器清单，用‘\’）
                            fileName = AgainMontageFileName(fileName).Replace(Path.DirectorySeparatorChar, '\\');
                            // Every local entry is marked NeedRestart. LastVer comes from the
                            // file's version resource and can be null for files without one.
                            // FileMD5 is the value needUpdata and Update compare against the
                            // server's.
                            config.UpdateFileList.Add(new LocalFile
                            {
                                LastVer = finfo.FileVersion,
                                NeedRestart = true,
                                Path = fileName,
                                Size = file.Length,
                                Url = $"{remoteUrl}{fileName.Replace(@"\", "/")}",
                                FileMD5 = CommonUnitity.GetMD5HashFromFile(file.FullName)
                            });

                            GlobalLogHelper.WriteGloablLog(gloablLogPararm, NowGlobalLogState.NowCreateRun, "  config.UpdateFileList", null, new GlobalLogParamModel("  config.UpdateFileList", config.UpdateFileList));
                        }
                    }
                    catch (Exception ex)
                    {
                        //如果此处出错，则可能无权读取此文件，或此文件已被它本身所使用，可忽略此异常 
                        GlobalLogHelper.WriteGloablLog(gloablLogPararm, NowGlobalLogState.NowCreateRun, "创建更新的文件结构出错", ex);
                    }
                }
                //把config.UpdateFileList里面拿出来的文件，序列化成json字符串
                string files = JsonConvert.SerializeObject(config.UpdateFileList);
                GlobalLogHelper.WriteGloablLog(gloablLogPararm, NowGlobalLogState.NowCreateRun, "filessjon", null, new GlobalLogParamModel("filessjon", files));

                // 写入记录文件
                File.WriteAllText(savepath, files);
            }
            catch (Exception ee)
            {
                // A failure outside the per-file loop, such as in the folder scan or the final
                // write, is logged and swallowed, so needUpdata goes on to compare against
                // whatever the list already holds.
                LogHelper.WriteErrorLog("CreateLocaFile", LogSourcePlatform.LOG_SOURCE_CLIENT, ee);
                GlobalLogHelper.WriteGloablLog(gloablLogPararm, NowGlobalLogState.NowCreateOutRun, "CreateLocaFile出现异常", ee);
            }
            GlobalLogHelper.WriteGloablLog(gloablLogPararm, NowGlobalLogState.NowCreateOutRun, "CreateLocaFile运行结束", null);
        }


        /// <summary>
        /// 对文件名进行二度拼接
        /// </summary>
        /// <param name="fileName">文件名</param>
        /// <returns>拼接处理之后的文件名</returns>
        public string AgainMontageFileName(string fileName)
        {
            // Inserts an underscore after the last dot, e.g. bin\x.dll becomes bin\x._dll and
            // a.b.txt becomes a.b._txt. A name with no dot throws ArgumentOutOfRangeException,
            // because LastIndexOf returns -1. ExtensionWithoutUnderline reverses this.
            WriteGloablLogParam gloablLogPararm = new WriteGloablLogParam("AutoUpdater.AgainMontageFileName()");
            GlobalLogHelper.WriteGloablLog(gloablLogPararm, NowGlobalLogState.NowCreateEnter, "AutoUpdater.AgainMontageFileName()开始加载", null);
            GlobalLogHelper.WriteGloablLog(gloablLogPararm, NowGlobalLogState.NowCreateRun, "拼接前的fileName", null,new GlobalLogParamModel("fileName",fileName));
            string nameLast = "";
            nameLast = fileName.Substring(0, fileName.LastIndexOf(".")) + "._" + fileName.Substring(fileName.LastIndexOf(".") + 1, fileName.Length - fileName.LastIndexOf(".") - 1);
            GlobalLogHelper.WriteGloablLog(gloablLogPararm, NowGlobalLogState.NowCreateRun, "拼接后的fileName", null,new GlobalLogParamModel("nameLast",nameLast));
            GlobalLogHelper.WriteGloablLog(gloablLogPararm, NowGlobalLogState.NowCreateOutRun, "AgainMontageFileName结束运行", null);
            return nameLast;
        }

        /// <summary>
        /// 覆盖.old文件
        /// </summary>
        private void MoveFolderToOld(string oldPath, string newPath)
        {
            // oldPath is the backup and newPath the live file. When both exist, the backup is
            // copied over the live file; when only the live file exists, it is deleted, so a file
            // with no backup is removed. When the live file is missing, nothing happens even if a
            // backup exists.
            WriteGloablLogParam gloablLogPararm = new WriteGloablLogParam("AutoUpdater.MoveFolderToOld()");
            GlobalLogHelper.WriteGloablLog(gloablLogPararm, NowGlobalLogState.NowCreateEnter, "AutoUpdater.MoveFolderToOld()开始加载,传入的两个参数为oldPath,newPath",null, new  GlobalLogParamModel("oldPath", oldPath), new GlobalLogParamModel("newPath", newPath));
            if (File.Exists(oldPath) && File.Exists(newPath))
            {
                GlobalLogHelper.WriteGloablLog(gloablLogPararm, NowGlobalLogState.NowCreateRun, "File.Exists(oldPath) && File.Exists(newPath)为true 开始进行复制", null);
                File.Copy(oldPath, newPath, true);
            }
            if (!File.Exists(oldPath) && File.Exists(newPath))
            {
                GlobalLogHelper.WriteGloablLog(gloablLogPararm, NowGlobalLogState.NowCreateRun, "!（File.Exists(oldPath) && File.Exists(newPath)）为true 开始进行删除", null);
                File.Delete(newPath);
            }
            GlobalLogHelper.WriteGloablLog(gloablLogPararm, NowGlobalLogState.NowCreateOutRun, "AutoUpdater.MoveFolderToOld()运行结束", null);

        }

        /// <summary>
        /// 执行文件下载
        /// </summary>
        /// <param name="downloadList"></param>
        private void StartDownload(List<DownloadFileInfo> downloadList)
        {
            // Blocks on the modal DownloadProgress dialog. When it closes with OK and a queued
            // file set bNeedRestart, it calls CommonUnitity.RestartApplication; any other result
            // returns without restarting.
            WriteGloablLogParam gloablLogParam = new WriteGloablLogParam("AutoUpdater.StartDownload()");
            GlobalLogHelper.WriteGloablLog(gloablLogParam, NowGlobalLogState.NowCreateEnter, "AutoUpdater.StartDownload()开始加载", null, new GlobalLogParamModel("downloadList",downloadList));
            //调用弹窗
            DownloadProgress dialog = new DownloadProgress(downloadList);

            //如果OK 就进入下面的流程
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                if (DialogResult.Cancel == dialog.DialogResult)
                {
                    return;
                }

                if (bNeedRestart)
                {
                    GlobalLogHelper.WriteGloablLog(gloablLogParam, NowGlobalLogState.NowCreateRun, "程序更新完成准备重新启动", null);
                    CommonUnitity.RestartApplication();
                }
            }
        }
        /// <summary>
        /// 获取远程的json
        /// </summary>
        /// <param name="url">需要爬取的文件url</param>
        /// <returns>爬取下来的json文本</returns>
        private string GetRemoteJson(string url)
        {
            // Fetches the URL with a plain GET, bypassing any proxy by setting Proxy to null,
            // disabling keep-alive and accepting gzip-compressed responses, then reads the body as
            // UTF-8.
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Proxy = null;
            request.KeepAlive = false;
            request.Method = "GET";
            request.ContentType = "application/json; charset=UTF-8";
            request.AutomaticDecompression = DecompressionMethods.GZip;

            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            Stream stream = response.GetResponseStream();
            StreamReader reader = new StreamReader(stream, Encoding.UTF8);

            string json = reader.ReadToEnd();
            reader.Close();
            stream.Close();
            if (response != null)
            {
                response.Close();
            }
            if (request != null)
            {
                request.Abort();
            }
            return json;
        }

        /// <summary>
        /// Deserializes a JSON array into a list with JavaScriptSerializer, filling T's public
        /// properties from the matching JSON members.
        /// </summary>
        public List<T> JSONStringToList<T>(string jsonStr)
        {
            JavaScriptSerializer Serializer = new JavaScriptSerializer();
            return Serializer.Deserialize<List<T>>(jsonStr);
        }


        /// <summary>
        /// Keys the manifest by Path. Dictionary.Add throws ArgumentException on a repeated path,
        /// which makes needUpdata return false and sends Update into RollBack.
        /// </summary>
        private Dictionary<string, RemoteFile> ParseRemoteJson(string json)
        {
            Dictionary<string, RemoteFile> result = new Dictionary<string, RemoteFile>();
            foreach (RemoteFile s in JSONStringToList<RemoteFile>(json))
            {
                result.Add(s.Path, s);
            }
            return result;

        }
        /// <summary>
        /// Reverses AgainMontageFileName: keeps the text before the last dot and takes the
        /// extension from after the last underscore, e.g. bin\x._dll gives bin\x.dll. A name
        /// without a dot throws ArgumentOutOfRangeException.
        /// </summary>
        private string ExtensionWithoutUnderline(string fileName)
        {
            return fileName.Substring(0, fileName.LastIndexOf(".")) + "." + fileName.Substring(fileName.LastIndexOf("_") + 1, fileName.Length - fileName.LastIndexOf("_") - 1);
        }
    }
}
