/*
 * Keeps the registered session's identity and key material in static properties that only this
 * assembly can set. Request reads SessionId and the two non-Base64 keys once
 * CheckRegisterSessionDone reports true.
 */
using JaltaVio.OIM.SDK.Client.Facade;
using JaltaVio.OIM.SDK.Client.Model.ReturnModel;
using System;

namespace JaltaVio.OIM.SDK.Client.Data
{
    public static class OimSessionData
    {
        public static Guid SessionId { get; internal set; }

        public static Guid UserId { get; internal set; }

        public static String RealName { get; internal set; }

        public static String C2S_C_PublicKeyBase64 { get; internal set; }

        public static String S2C_C_PrivateKeyBase64 { get; internal set; }

        public static String C2S_C_PublicKey { get; internal set; }

        public static String S2C_C_PrivateKey { get; internal set; }

        /// <summary>
        /// Internal, so outside code can only read it through CheckRegisterSessionDone.
        /// </summary>
        internal static Boolean IsRegisterSessionDone { get; set; } = false;

        public static DateTime registerTime { get; set; }

        public static Boolean CheckRegisterSessionDone() {
            return IsRegisterSessionDone;
        }

    }
}
