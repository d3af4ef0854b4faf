namespace JaltaVio.OTSClient.Business.ImeHelper
{
    /// <summary>
    /// 输入法状态枚举
    /// </summary>
    public enum enumImeState
    {
        /// <summary>
        /// 默认
        /// </summary>
        默认,

        /// <summary>
        /// 中文
        /// </summary>
        中文,

        /// <summary>
        /// 英文
        /// </summary>
        英文,

        /// <summary>
        /// 大写
        /// </summary>
        大写,
    }  
}
