/*
 * Session returned by RegisterSession: id, registration time and key strings, each copied into
 * OimSessionData.
 */
using System;

namespace JaltaVio.OIM.SDK.Client.Model.ReturnModel
{
    public class SessionData
    {
        public Guid sessionId { get; set; }
        public string C2S_C_PublicKeyBase64 { get; set; }
        public string S2C_C_PrivateKeyBase64 { get; set; }
        public string C2S_C_PublicKey { get; set; }
        public string S2C_C_PrivateKey { get; set; }
        public DateTime registerTime { get; set; }
    }
}
