/*
 * Holds one settable string callback; invoking it while it is null throws.
 */
using System;

namespace JaltaVio.OTSClient.AppData
{
    public static class CommonFun
    {
        /// <summary>
        /// 消息处理方法
        /// </summary>
        public static Action<string> otsMessage { get; set; }
    }
}
