namespace JaltaVio.OTSClient.Business.ImeHelper
{
    /// <summary>
    /// 输入法状态
    /// </summary>
    public static class IMEStatic
    {
        /// <summary>
        /// 是否屏蔽切换输入法的热键（考试页面打开时屏蔽，见 RunTimeHotKey）
        /// </summary>
        public static bool isLockIMEHotKey { get; set; }
    }
}
