/*
 * Sends a typed request to the server after checking that the client configuration and session
 * registration are complete. Parameters are wrapped with the tenant and session ID and passed to
 * setEncryptParamData with the client-to-server key. They are then posted as JSON, and the
 * response is handed the server-to-client key through getReDataObject. Both methods follow these
 * steps and need OimClientConfig and OimSessionData filled first.
 */
using JaltaVio.OIM.SDK.Client.Data;
using JaltaVio.OIM.SDK.Client.Model.ParamModel;
using JaltaVio.OIM.SDK.Client.Model.ReturnModel;
using JaltaVio.OIM.SDK.Client.Utils;
using JaltaVio.OIM.SDK.Client.Utils.Extend;
using JaltaVio.OIM.SDK.Client.Utils.RSAUtil;
using System;
using System.Text;

namespace JaltaVio.OIM.SDK.Client.Facade
{
    public class ClinetRequestBase
    {
        /// <summary>
        /// 请求基类
        /// </summary>
        /// <typeparam name="P">参数类型</typeparam>
        /// <typeparam name="R">返回类型</typeparam>
        /// <param name="apiUrl">api 地址</param>
        /// <param name="paramData">参数</param>
        /// <returns></returns>
        public static ResultData<R> Request<P, R>(String apiUrl, P paramData, String defaultMsg)
        {
            ResultData<R> rs = new ResultData<R>()
            {
                state = -1,
                reMsg = defaultMsg
            };
            // Collects every failed check, one per line, so a caller missing both config and
            // session sees both messages.
            StringBuilder errorMessage = new StringBuilder();
            //检查数据
            if (!OimClientConfig.CheckConfigIsDone())
            {
                errorMessage.AppendLine("配置不完整");
            }
            if (!OimSessionData.CheckRegisterSessionDone())
            {
                errorMessage.AppendLine("session没有注册成功");
            }
            //请求数据
            if (errorMessage.Length==0)
            {
                Boolean b = false;
                RequestParam t = new RequestParam();
                t.tenant = OimClientConfig.Tenant;
                t.sessionId = OimSessionData.SessionId;
                t.setEncryptParamData<P>(paramData, OimSessionData.C2S_C_PublicKey);
                // The URL is ServerHost, a slash, then apiUrl, e.g. host and api/send give
                // host/api/send. The freshly returned ResultData replaces rs.
                rs = NetHelper.PostData<R>($"{OimClientConfig.ServerHost}/{apiUrl}", t.ToJson(), true, out b);
                // Runs after the post because it acts on the returned result, using the
                // server-to-client private key.
                rs.getReDataObject(OimSessionData.S2C_C_PrivateKey);
            }
            else
            {
                // state -1 marks failure, and reMsg carries the collected reasons.
                rs.state = -1;
                rs.reMsg = errorMessage.ToString();
            }
            return rs;
        }

        /// <summary>
        /// Same validation, wrapping and posting as Request, with identical parameters and result.
        /// </summary>
        public static ResultData<R> Request1<P, R>(String apiUrl, P paramData, String defaultMsg)
        {
            ResultData<R> rs = new ResultData<R>()
            {
                state = -1,
                reMsg = defaultMsg
            };
            StringBuilder errorMessage = new StringBuilder();
            //检查数据
            if (!OimClientConfig.CheckConfigIsDone())
            {
                errorMessage.AppendLine("配置不完整");
            }
            if (!OimSessionData.CheckRegisterSessionDone())
            {
                errorMessage.AppendLine("session没有注册成功");
            }
            //请求数据
            if (errorMessage.Length == 0)
            {
                Boolean b = false;
                RequestParam t = new RequestParam();
                t.tenant = OimClientConfig.Tenant;
                t.sessionId = OimSessionData.SessionId;
                t.setEncryptParamData<P>(paramData, OimSessionData.C2S_C_PublicKey);
                rs = NetHelper.PostData<R>($"{OimClientConfig.ServerHost}/{apiUrl}", t.ToJson(), true, out b);
                rs.getReDataObject(OimSessionData.S2C_C_PrivateKey);
            }
            else
            {
                rs.state = -1;
                rs.reMsg = errorMessage.ToString();
            }
            return rs;
        }
    }
}
