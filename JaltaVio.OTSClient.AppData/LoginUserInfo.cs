namespace JaltaVio.OTSClient.AppData
{
    /// <summary>
    /// The current login is kept statically, and every field starts null.
    /// </summary>
    public static class LoginUserInfo
    {
        /// <summary>
        /// 学校编码
        /// </summary>
        public static string schoolCode { get; set; }
        /// <summary>
        /// 登录的用户名
        /// </summary>
        public static string userName { get; set; }
        /// <summary>
        /// 登录的用户Id
        /// </summary>
        public static string userId { get; set; }
        /// <summary>
        /// 用户角色
        /// </summary>
        public static string role { get; set; }
        /// <summary>
        /// 用户姓名
        /// </summary>
        public static string userRealName { get; set; }
        /// <summary>
        /// 用户真名
        /// </summary>
        public static string realName { get; set; }
        public static string userFaceImageUrl { get; set; }
        public static string certificateCode { get; set; }
        /// <summary>
        /// 登录失败次数
        /// </summary>
        public static string failtimes { get; set; }
    }
}
