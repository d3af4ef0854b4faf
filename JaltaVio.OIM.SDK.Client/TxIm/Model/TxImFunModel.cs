using System;

namespace JaltaVio.OTSClient.Assist.Business.IMBusiness.TXIM.Model
{
    /// <summary>
    /// 执行功能
    /// </summary>

    [Serializable]
    public class TxImFunModel
    {
        /// <summary>
        /// 执行功能名称
        /// </summary>
        public string FunName { get; set; }
        /// <summary>
        /// 是否执行完毕
        /// </summary>
        public bool IsRun { get; set; }
        /// <summary>
        /// 执行功能主体
        /// </summary>
        public object FunBody { get; set; }
    }
}
