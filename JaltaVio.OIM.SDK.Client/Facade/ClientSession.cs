/*
 * Sets up the client's session with the server and the optional TXIM channel. RegisterSession
 * resets all session state and posts the tenant to the server. On success it stores the returned
 * keys and sessionId and sets IsRegisterSessionDone, which ClientMessage's fetching waits for.
 * BindUserInfo clears the message list, registers the user for TXIM and then binds the user on the
 * server. On a successful TXIM registration, RegisterTXIM turns on IsUseTx and starts the helper
 * through TxImControl.InitTxim. It then writes the user's credentials to a shared memory file and
 * sends the register command. UnInitTIM switches the channel off again.
 */
using JaltaVio.OIM.SDK.Client.Data;
using JaltaVio.OIM.SDK.Client.Model.ReturnModel;
using JaltaVio.OIM.SDK.Client.TxIm;
using JaltaVio.OIM.SDK.Client.Utils;
using JaltaVio.OIM.SDK.Client.Utils.Extend;
using JaltaVio.OTSClient.Assist.Business.IMBusiness.TXIM.Model;
using JaltaVio.OTSClient.Utils;
using JaltaVio.OTSClient.Utils.GlobalLog;
using System;

namespace JaltaVio.OIM.SDK.Client.Facade
{
    public static class ClientSession
    {
        /// <summary>
        /// 与服务器会话接口，目的：获取会话ID
        /// </summary>
        /// <returns></returns>
        public static Model.ReturnModel.ResultData<Model.ReturnModel.SessionData> RegisterSession()
        {
            // Starts as a failure. If the config check fails, this is returned with only
            // LocalFilter cleared.
            var result = new Model.ReturnModel.ResultData<Model.ReturnModel.SessionData>() { state = -1, reMsg = "注册失败" };
            Data.OimMessageData.LocalFilter.Clear();
            if (OimClientConfig.CheckConfigIsDone())
            {
                // The flag is reset before the keys are blanked, so fetching stops while session
                // data is empty.
                Data.OimSessionData.IsRegisterSessionDone = false;
                Data.OimSessionData.S2C_C_PrivateKeyBase64 = "";
                Data.OimSessionData.S2C_C_PrivateKey = "";
                Data.OimSessionData.C2S_C_PublicKeyBase64 = "";
                Data.OimSessionData.C2S_C_PublicKey = "";
                Data.OimSessionData.SessionId = Guid.Empty;
                Data.OimMessageData.messageList.Clear();
                var hh = false;
                var registaparam = new Model.ParamModel.RequestParam();
                registaparam.tenant = OimClientConfig.Tenant;
                // Posts straight through NetHelper with a tenant-only RequestParam rather than
                // through ClinetRequestBase.
                var reg = Utils.NetHelper.PostData<Model.ReturnModel.SessionData>(Utils.Extend.Ext.StrFormat("{0}/ClientSession/RegisterSession", OimClientConfig.ServerHost), Json.ToJson(registaparam), true, out hh);
                // The parameterless overload parses reData as plain JSON, with no decryption.
                reg.getReDataObject();
                if (reg != null && reg.state == 1)
                {
                    var sessionData = reg.reDataObject;
                    Data.OimSessionData.S2C_C_PrivateKeyBase64 = sessionData.S2C_C_PrivateKeyBase64;
                    Data.OimSessionData.S2C_C_PrivateKey = sessionData.S2C_C_PrivateKey;
                    Data.OimSessionData.C2S_C_PublicKeyBase64 = sessionData.C2S_C_PublicKeyBase64;
                    Data.OimSessionData.C2S_C_PublicKey = sessionData.C2S_C_PublicKey;
                    Data.OimSessionData.SessionId = sessionData.sessionId;
                    Data.OimSessionData.registerTime = sessionData.registerTime;

                    Data.OimSessionData.IsRegisterSessionDone = true;
                    result.reMsg = "注册成功";
                    result.state = 1;
                }
                else
                {
                    // On failure every session field keeps the cleared value set above.
                    Data.OimSessionData.IsRegisterSessionDone = false;
                }
            }
            return result;
        }
        /// <summary>
        /// 绑定用户信息
        /// </summary>
        /// <param name="paramData"></param>
        /// <returns></returns>
        public static Model.ReturnModel.ResultData<string> BindUserInfo(Model.ParamModel.BindUserInfoModel paramData)
        {

            // Logs the bind as in progress before any state changes.
            GlobalLogHelper.WriteGloablLog(new WriteGloablLogParam("OimBindUserInfo"), NowGlobalLogState.进行中, "OimBindUserInfo", null);
            if (OimMessageData.messageList != null)
            {
                OimMessageData.messageList.Clear();
            }

            // The TXIM result is not checked, so the server bind below goes ahead even when TXIM
            // registration fails; IsUseTx is then left as it was.
            RegisterTXIM(paramData.userName);
            var r = Facade.ClinetRequestBase.Request<Model.ParamModel.BindUserInfoModel, string>("ClientSession/BindUserInfo", paramData, "绑定失败");
            return r;
        }

        public static ResultData<UserTXIMInfoModel> RegisterTXIM(string userId)
        {

            var _param = new Model.ParamModel.RegisterTXIMParamModel();
            _param.userid = userId;
            _param.tenant = OimClientConfig.Tenant;
            var r = Facade.ClinetRequestBase.Request<Model.ParamModel.RegisterTXIMParamModel, UserTXIMInfoModel>("ClientSession/RegisterTXIM", _param, "绑定失败");
            if (r.state == 1)
            {
                var data = r.reDataObject;
                if (data != null)
                {
                    // IsUseTx is set before InitTxim. StartTximExe sets it back to false if the
                    // helper cannot start, and the OTS_TxImReturnModel listener can change it
                    // later.
                    JaltaVio.OIM.SDK.Client.Data.OimClientConfig.IsUseTx = true;
                    // InitTxim disposes and re-creates the memory files, so the user data is
                    // written after it.
                    JaltaVio.OIM.SDK.Client.TxIm.TxImControl.InitTxim();
                    TximOperatorModel oper = new TximOperatorModel();
                    oper.RealUserId = userId;
                    oper.userSig = data.userSign;
                    oper.sdkAppId = data.sdkAppId;
                    oper.groupId = data.groupId;
                    // TenantCode and TenantName both receive the tenant code.
                    oper.TenantCode = OimClientConfig.Tenant;
                    oper.TenantName = OimClientConfig.Tenant;
                    MemoryMappedFilesHelper.WriteMemoryFiles(TxImMemoryFileName.OTS_TimUserData, Json.ToJson(oper));
                    // The command is written after the user data it goes with.
                    TxImControl.RunFun(TxImFunName.OTS_TimFunRegisterTXIM);
                }
            }
            return r;
        }

        public static void UnInitTIM()
        {
            // With IsUseTx false, ClientMessage's polling loop resumes fetching on its next pass.
            OimClientConfig.IsUseTx = false;
            TxImControl.RunFun(TxImFunName.OTS_TimUnInitTIM);
        }
    }
}
