namespace JaltaVio.OTSClient.Business.OIM
{
    /// <summary>
    /// oo权限类型
    /// </summary>
    public enum OimFilterType
    {
        /// <summary>
        /// 考试模块
        /// </summary>
        SM,
        /// <summary>
        /// 考试模块
        /// </summary>
        AM,
        /// <summary>
        /// apm模块
        /// </summary>
        APM,
        /// <summary>
        /// um模块
        /// </summary>
        UM,

        /// <summary>
        /// 上课模块
        /// </summary>
        SC,

        /// <summary>
        /// 调用gm
        /// </summary>
        GM,

        /// <summary>
        /// 同专业同课程班级
        /// </summary>
        In_SameMajLesClass,

        /// <summary>
        /// 我的授课
        /// </summary>
        In_MyTeaching
    }
}
