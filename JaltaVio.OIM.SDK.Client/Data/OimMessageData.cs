/*
 * Process-wide static lists shared by all callers: string filter markers and the record of
 * received OutMessageData items.
 */
using JaltaVio.OIM.SDK.Client.Model.ReturnModel;
using System;
using System.Collections.Generic;

namespace JaltaVio.OIM.SDK.Client.Data
{
    public class OimMessageData
    {
        // 本地过滤标记
        public static List<String> LocalFilter { get; set; } = new List<string>();

        // 收到消息记录
        public static List<OutMessageData> messageList { get; set; } = new List<OutMessageData>();
       
    }
}
