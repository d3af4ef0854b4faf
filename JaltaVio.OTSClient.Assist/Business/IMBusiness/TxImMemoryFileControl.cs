/*
 * Bridges another process to the TIM SDK through shared memory files: commands arrive in
 * OTS_TimControlData, user credentials in OTS_TimUserData, and status goes back through
 * OTS_TxImReturnModel whenever IsUseTx is set. InitTrtc stores the TIMService used by OimTxIm;
 * InitMemoryFile then creates the four files, reacts to control-file changes, and finally polls
 * the login state every ten seconds without ever returning. InitTrtc must therefore run first, or
 * the first poll throws on a null service.
 */
using JaltaVio.OTSClient.Assist.Business.IMBusiness.TXIM;
using JaltaVio.OTSClient.Assist.Business.IMBusiness.TXIM.Model;
using JaltaVio.OTSClient.Assist.Business.IMBusiness.TXIM.SDK;
using JaltaVio.OTSClient.Utils.Json;
using JaltaVio.OTSClient.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JaltaVio.OTSClient.Assist.Business.IMBusiness
{
    public class TxImMemoryFileControl
    {
        private static object lockObj = new object();

        private static List<TxImFunModel> localFunData = new List<TxImFunModel>();
        private static bool GetIsLoginedState = false;
        private static bool LastIsLogined = false;
        public static void InitTrtc(TIMService service)
        {
            ChildControl.LockMaster();
            //tx扩展功能
            OimTxIm.tImService = service;
            //tx扩展功能
            if (OimTxIm.tImService == null)
            {
                lock (lockObj)
                {
                    if (OimTxIm.tImService == null)
                    {
                        OimTxIm.tImService = service;
                    }
                }
            }

            // Seeds the local list with both known commands marked not run; each InitTrtc call
            // adds another pair.
            localFunData.Add(new TxImFunModel()
            {
                FunName = TxImFunName.OTS_TimFunRegisterTXIM,
                IsRun = false
            });
            localFunData.Add(new TxImFunModel()
            {
                FunName = TxImFunName.OTS_TimUnInitTIM,
                IsRun = false
            });


        }
        public static void InitMemoryFile()
        {
            Console.WriteLine("开始加载内存文件");
            MemoryMappedFilesHelper.initMemoryFile(TxImMemoryFileName.OTS_TimControlData);
            MemoryMappedFilesHelper.initMemoryFile(TxImMemoryFileName.OTS_TimUserData);
            MemoryMappedFilesHelper.initMemoryFile(TxImMemoryFileName.OTS_TimNowMessage);
            MemoryMappedFilesHelper.initMemoryFile(TxImMemoryFileName.OTS_TxImReturnModel);

            Console.WriteLine("添加OTS_TimControlData监听");
            MemoryMappedFilesHelper.AddMemoryFileListener(TxImMemoryFileName.OTS_TimControlData, (filename, data) =>
            {
                TxImFunList TemplocalFunData = Json.ToObject<TxImFunList>(data.ToString());
                if (TemplocalFunData != null)
                {
                    // Only entries flagged IsRun are handled, in list order; resetting IsRun
                    // changes only this parsed copy.
                    foreach (TxImFunModel item in TemplocalFunData.FunList.Where(p => p.IsRun == true))
                    {
                        //修改未执行
                        item.IsRun = false;

                        if (item.FunName == TxImFunName.OTS_TimFunRegisterTXIM)
                        {
                            Console.WriteLine("执行OTS_TimFunRegisterTXIM");

                            // Credentials come from the user file as JSON; a null result turns IM
                            // off and skips init.
                            TximOperatorModel user = Json.ToObject<TximOperatorModel>(MemoryMappedFilesHelper.ReadMemoryFiles<string>(TxImMemoryFileName.OTS_TimUserData));
                            if (user != null)
                            {
                                OimTxClientConfig.NowTxUser = user;
                                //初始化进度trtc可用

                                OimTxClientConfig.IsUseTx = true;

                                // IsUseTx has just been published as true before SDK init, and is
                                // rewritten as false if init fails.
                                if (OimTxIm.TimInit(OimTxClientConfig.NowTxUser.sdkAppId))
                                {
                                    // Any earlier session is logged out before the new credentials
                                    // are set.
                                    OimTxIm.TimLogout();
                                    // Must precede TimLogin: it replaces NowTxUser.UserId, read
                                    // from the file, with the composed tenant-and-user id that
                                    // login sends.
                                    OimTxIm.SetLoginUserInfo(OimTxClientConfig.NowTxUser.RealUserId, OimTxClientConfig.NowTxUser.userSig, OimTxClientConfig.NowTxUser.sdkAppId, OimTxClientConfig.NowTxUser.TenantCode);
                                    // The login result is not checked; joining the group retries
                                    // login if the SDK still reports LOGOUT.
                                    OimTxIm.TimLogin();
                                    OimTxIm.TimJoinGroup(OimTxClientConfig.NowTxUser.groupId);
                                    OimTxIm.AddSimpleMsgListener();
                                }
                                else
                                {
                                    OimTxClientConfig.IsUseTx = false;
                                }
                            }
                            else
                            {
                                OimTxClientConfig.IsUseTx = false;
                            }
                        }
                        else if (item.FunName == TxImFunName.OTS_TimUnInitTIM)
                        {
                            Console.WriteLine("执行OTS_TimUnInitTIM");
                            // Clears IsUseTx, logs out and tears down the SDK; the next poll may
                            // overwrite the flag.
                            OimTxIm.UnInitTIM();
                        }
                    }
                }

            });


            if (!GetIsLoginedState)
            {
                // Every ten seconds the SDK login state is copied into IsUseTx, which republishes
                // the return file; this overrides values set by the command handler.
                while (true)
                {
                    System.Threading.Thread.Sleep(10000);
                    Console.WriteLine("开始获取登录状态");
                    bool Logined = OimTxIm.IsLogined();
                    Console.WriteLine("获取登录状态" + Logined);
                    OimTxClientConfig.IsUseTx = Logined;
                }
            }


            

        }

    }
}
