using Newtonsoft.Json;
using System;

namespace JaltaVio.OIM.SDK.Client.Model.ReturnModel
{
    /// <summary>
    /// 消息体
    /// </summary>
    public class OutMessageData
    {
        /// <summary>
        /// 过滤器key
        /// </summary>
        public string filterKey { get; set; }
        /// <summary>
        /// 消息内容
        /// </summary>
        public string messageBody { get; set; }
        /// <summary>
        /// 消息Id
        /// </summary>
        public Guid messageId { get; set; }

        /// <summary>
        /// 租户编码
        /// </summary>
        public string tenant { get; set; }

        /// <summary>
        /// 消息类型
        /// </summary>
        public string messageType { get; set; }

        /// <summary>
        /// 发送人
        /// </summary>
        public string sentUserName { get; set; }

        /// <summary>
        /// 是否需要回执
        /// </summary>
        public bool needReceipt { get; set; }
        /// <summary>
        /// 消息生成时间
        /// </summary>
        public DateTime messageTime { get; set; }
        /// <summary>
        /// 消息类型
        /// </summary>
        public string messageBodyType { get; set; }

        /// <summary>
        /// 是否已读
        /// </summary>
        public bool isRead { get; set; }
    }
}
