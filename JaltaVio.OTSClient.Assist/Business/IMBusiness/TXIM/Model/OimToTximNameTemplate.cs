namespace JaltaVio.OTSClient.Assist.Business.IMBusiness.TXIM.Model
{
    /// <summary>
    /// OIM转化为腾讯Im需要内存模板
    /// </summary>
    public class OimToTximNameTemplate
    {
        /// <summary>
        /// 组id内存map
        /// </summary>
        public const string GroupIdName = "OIM_AVGroup_{0}";
        /// <summary>
        /// 个人登录用户
        /// </summary>
        public const string UserId = "OIM_UserMsg_{0}_{1}";
    }
}
