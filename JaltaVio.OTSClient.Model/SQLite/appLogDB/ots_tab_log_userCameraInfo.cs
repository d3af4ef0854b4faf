namespace JaltaVio.OTSClient.Model.SQLite.appLogDB
{
    /// <summary>
    /// This holds both schoolCode and schoolId. The string members start null and schoolId starts
    /// at 0. Nothing here checks that they agree.
    /// </summary>
    public class ots_tab_log_userCameraInfo
    {
        /// <summary>
        /// 摄像头设备信息
        /// </summary>
        public string CameraInfo { get; set; }

        /// <summary>
        /// 学校编号
        /// </summary>
        public string schoolCode { get; set; }
        /// <summary>
        /// 学校ID
        /// </summary>
        public int schoolId { get; set; }

        /// <summary>
        /// 用户名
        /// </summary>
        public string userName { get; set; }

        /// <summary>
        /// 登录考试终端详细信息MD5
        /// </summary>
        public string userPCInfoMD5 { get; set; }

    }
}
