namespace JaltaVio.OTSClient.Assist.Business.IMBusiness
{
    /// <summary>
    /// tx腾讯文件名
    /// </summary>
    public class TxImMemoryFileName
    {
        /// <summary>
        /// 控制腾讯
        /// </summary>
        public const string OTS_TimControlData = "OTS_TimControlData";

        /// <summary>
        ///腾讯登录用户文件名
        /// </summary>
        public const string OTS_TimUserData = "OTS_TimUserData";

        /// <summary>
        /// 今日接收内容
        /// </summary>
        public const string OTS_TimNowMessage = "OTS_TimNowMessage";
        /// <summary>
        /// 回传腾讯信息
        /// </summary>
        public const string OTS_TxImReturnModel = "OTS_TxImReturnModel";
    }
}
