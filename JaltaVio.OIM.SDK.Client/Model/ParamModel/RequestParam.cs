/*
 * Envelope for server requests: tenant, session id, authority id, timestamp and a payload in
 * paramData. setParamData stores the payload as plain JSON. setEncryptParamData RSA-encrypts that
 * JSON with the client-to-server public key passed in. paramData therefore holds either readable
 * JSON or ciphertext, depending on which setter ran last.
 */
using JaltaVio.OIM.SDK.Client.Utils;
using System;

namespace JaltaVio.OIM.SDK.Client.Model.ParamModel
{
    public class RequestParam
    {
        /// <summary>
        /// 租户编码
        /// </summary>
        public string tenant { get; set; }
        /// <summary>
        /// 会话Id
        /// </summary>
        public Guid sessionId { get; set; }
        /// <summary>
        /// 通讯密钥
        /// </summary>
        public string authorityId { get; set; }
        /// <summary>
        /// 时间戳  
        /// </summary>
        public string time { get; set; }
        /// <summary>
        /// 参数
        /// </summary>
        public string paramData { get; set; }
        public void setParamData<T>(T data)
        {
            paramData = Json.ToJson(data);
        }
        public void setEncryptParamData<T>(T data, string C2S_C_PublicKey)
        {
            paramData = Json.ToJson(data);
            paramData = Rsa.Encrypt(C2S_C_PublicKey, paramData);
        }
    }
}
