namespace JaltaVio.OTSClient.OTSForm
{
    /// <summary>
    /// 启动后首先显示的窗体
    /// </summary>
    public enum enum_firstShowForm
    {
        /// <summary>
        /// 检查版本
        /// </summary>
        checkForm,
        /// <summary>
        /// 选择学校
        /// </summary>
        selectForm,
        /// <summary>
        /// 确认或更换上次选择的学校
        /// </summary>
        changeForm
    }

    /// <summary>
    /// 检查版本界面的显示模式
    /// </summary>
    public enum emun_CheckMode
    {
        /// <summary>
        /// 正在检查更新
        /// </summary>
        checkUpdate,
        /// <summary>
        /// 由用户选择是否更新
        /// </summary>
        userSelect
    }
}
