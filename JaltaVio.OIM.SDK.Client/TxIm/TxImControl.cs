/*
 * Runs the TXIM channel through a separate helper executable and talks to it through four named
 * memory-mapped files. InitTxim re-creates those files, restarts the helper and attaches two
 * listeners. Messages that appear in OTS_TimNowMessage are checked against the local filter keys
 * and receipted when configured. They are then handed to ClientMessage.HaveNewTimMsg. Through
 * OTS_TxImReturnModel the helper can switch IsUseTx. Commands travel the other way, with RunFun
 * writing a one-item function list into OTS_TimControlData. The helper's name and folder depend on
 * whether the OS is 64-bit, and running copies are killed before a new one starts.
 */
using JaltaVio.OIM.SDK.Client.Utils;
using JaltaVio.OIM.SDK.Client.Utils.Extend;
using JaltaVio.OTSClient.Assist.Business.IMBusiness.TXIM.Model;
using JaltaVio.OTSClient.Utils;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace JaltaVio.OIM.SDK.Client.TxIm
{
    public class TxImControl
    {
        /// <summary>
        /// 初始化腾讯通道
        /// </summary>
        public static void InitTxim()
        {
            // Disposing and re-creating gives each file a fresh start, dropping data left from an
            // earlier run; all four are created with the same "DefaultGroup" argument.
            MemoryMappedFilesHelper.DisposeMemoryFile(TxImMemoryFileName.OTS_TimControlData);
            MemoryMappedFilesHelper.DisposeMemoryFile(TxImMemoryFileName.OTS_TimUserData);
            MemoryMappedFilesHelper.DisposeMemoryFile(TxImMemoryFileName.OTS_TimNowMessage);
            MemoryMappedFilesHelper.DisposeMemoryFile(TxImMemoryFileName.OTS_TxImReturnModel);
            MemoryMappedFilesHelper.initMemoryFile(TxImMemoryFileName.OTS_TimControlData, "DefaultGroup");
            MemoryMappedFilesHelper.initMemoryFile(TxImMemoryFileName.OTS_TimUserData, "DefaultGroup");
            MemoryMappedFilesHelper.initMemoryFile(TxImMemoryFileName.OTS_TimNowMessage, "DefaultGroup");
            MemoryMappedFilesHelper.initMemoryFile(TxImMemoryFileName.OTS_TxImReturnModel, "DefaultGroup");
            StartTximExe();
            MemoryMappedFilesHelper.AddMemoryFileListener(TxImMemoryFileName.OTS_TimNowMessage, (name, data) =>
            {
                if (data != null)
                {
                    // The payload must be a JSON array of strings, each a serialized
                    // OimMsgToTxImMsg. This parse is not inside a try, unlike the one in
                    // FormatTxOimMsg.
                    var text = Json.ToObject<List<string>>(data.ToString());
                    foreach (var m in text)
                    {
                        List<JaltaVio.OIM.SDK.Client.Model.ReturnModel.OutMessageData> remessagelist;
                        // Each string yields at most one message; false means its filter key did
                        // not match or it failed to parse.
                        if (FormatTxOimMsg(m, out remessagelist))
                        {
                            if (JaltaVio.OIM.SDK.Client.Data.OimClientConfig.IsReceipt)
                            {
                                // One receipt call is made per accepted string, not one per batch.
                                JaltaVio.OIM.SDK.Client.Facade.ClientMessage.MessageReceipt(new JaltaVio.OIM.SDK.Client.Model.ParamModel.MessageReceiptModel()
                                {
                                    messageId = remessagelist.Select(p => p.messageId).ToList()
                                });
                            }
                            foreach (var remsg in remessagelist)
                            {
                                remsg.messageBody = remsg.messageBody;
                            }
                            JaltaVio.OIM.SDK.Client.Facade.ClientMessage.HaveNewTimMsg(remessagelist);
                        }
                    }
                }
            });

            MemoryMappedFilesHelper.AddMemoryFileListener(TxImMemoryFileName.OTS_TxImReturnModel, (name, data) =>
            {
                if (data != null)
                {
                    // TxImReturnModel.IsUseTx defaults to true, so a payload without that field
                    // leaves the channel on. A false value hands fetching back to ClientMessage's
                    // polling.
                    JaltaVio.OIM.SDK.Client.Data.OimClientConfig.IsUseTx = Json.ToObject<TxImReturnModel>(data.ToString()).IsUseTx;
                }
            });
        }

        /// <summary>
        /// 格式化腾讯消息到Oim消息
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        private static bool FormatTxOimMsg(string text, out List<JaltaVio.OIM.SDK.Client.Model.ReturnModel.OutMessageData> reOimMsg)
        {
            var r = false;
            // The out list is never null; it stays empty whenever false is returned.
            reOimMsg = new List<JaltaVio.OIM.SDK.Client.Model.ReturnModel.OutMessageData>();
            try
            {
                var txmsg = Json.ToObject<OimMsgToTxImMsg>(text);
                // Compares after ToUpper, so filter "abc" matches OimFilter "ABC". A null
                // OimFilter throws, which the catch below turns into false.
                if (Data.OimMessageData.LocalFilter.Any(p => p.ToUpper() == txmsg.OimFilter.ToUpper()))
                {
                    // MsgBody is itself a JSON-serialized OutMessageData.
                    reOimMsg.Add(Json.ToObject<JaltaVio.OIM.SDK.Client.Model.ReturnModel.OutMessageData>(txmsg.MsgBody));
                    r = true;
                }

            }
            catch (Exception)
            {
            }
            return r;
        }

        /// <summary>
        /// 启动腾讯 连接服务器exe
        /// </summary>
        private static void StartTximExe()
        {
            string fdname;
            string path="";
            // Gives a relative path, e.g. on a 64-bit OS
            // "OTSClientx64\JaltaVio.OTSClient.Mx64.exe".
            TximProcessName( out fdname,out path);
            // Running copies are killed first, so the new process does not join an old one.
            KillAllTxImProcess();
            try
            {
                path = (Ext.StrFormat("{0}\\{1}.exe", path, fdname));
              
                var process = new Process()
                {
                    StartInfo = new ProcessStartInfo()
                    {
                        FileName = path,
                        UseShellExecute = false,
                    }
                };
                process.Start();
            }
            catch (Exception)
            {
                // A start failure turns the channel off. InitTxim still attaches its listeners
                // afterward.
                JaltaVio.OIM.SDK.Client.Data.OimClientConfig.IsUseTx = false;
            }
        }

        public static void TximProcessName(out string fdname,out string path)
        {
            fdname = "JaltaVio.OTSClient.Mx64";
            path = "OTSClientx64";
            // Tests the operating system, not the current process, so a 32-bit process on 64-bit
            // Windows still picks the x64 helper.
            if (!Environment.Is64BitOperatingSystem)
            {
                fdname = "JaltaVio.OTSClient.Mx86";
                path = "OTSClientx86";
            }
        }
        /// <summary>
        /// 杀死对应进程
        /// </summary>
        public static bool KillAllTxImProcess()
        {
            var r = false;
            try
            {
                string fdname;
                string path="";
                TximProcessName(out fdname,out path);
                // GetProcessesByName takes the name without ".exe", which is why fdname carries no
                // extension.
                var pp = System.Diagnostics.Process.GetProcessesByName(fdname);
                if (pp != null && pp.Count() != 0)
                {
                    foreach (var p in pp)
                    {
                        // If Kill throws, the loop stops, the remaining processes are left running
                        // and false is returned.
                        p.Kill();
                    }
                }
                // Also true when no matching process was found.
                r = true;
            }
            catch (Exception)
            {
            }
            return r;
        }

        /// <summary>
        /// 运行指定方法
        /// </summary>
        /// <param name="funName"></param>
        public static void RunFun(string funName)
        {
            // Each call writes a list holding only this one command, flagged IsRun.
            var mm = new TxImFunList();
            mm.FunList.Add(new TxImFunModel()
            {
                FunName = funName,
                IsRun = true,
            });
            MemoryMappedFilesHelper.WriteMemoryFiles(TxImMemoryFileName.OTS_TimControlData, Json.ToJson(mm));
        }
    }
    /// <summary>
    /// Names of the memory-mapped files; the same strings are used to dispose, create, write and
    /// listen.
    /// </summary>
    public class TxImMemoryFileName
    {
        public const string OTS_TimControlData= "OTS_TimControlData";
        public const string OTS_TimUserData = "OTS_TimUserData";
        public const string OTS_TimNowMessage = "OTS_TimNowMessage";
        public const string OTS_TxImReturnModel = "OTS_TxImReturnModel";
    }
    /// <summary>
    /// Command names that RunFun writes into OTS_TimControlData.
    /// </summary>
    public class TxImFunName
    {
        public const string OTS_TimFunRegisterTXIM = "OTS_TimFunRegisterTXIM";
        public const string OTS_TimUnInitTIM = "OTS_TimUnInitTIM";
    }
    [Serializable]
    public class TxImReturnModel
    {
        /// <summary>
        /// Defaults to true, so a deserialized payload that lacks the field keeps the channel on.
        /// </summary>
        public bool IsUseTx { get; set; } = true;
    }
}
