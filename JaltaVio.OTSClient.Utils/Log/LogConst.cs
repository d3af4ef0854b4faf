namespace JaltaVio.OTSClient.Utils
{
    /// <summary>
    /// 日志等级：窗体异常
    /// </summary>
    public static class ErrorType
    {
        public const int FrmCatchException = 3;
    }

    /// <summary>
    /// 日志等级：检测项
    /// </summary>
    public static class ErrorLogTag
    {
        public const int 虚拟摄像头 = 5;
    }

    /// <summary>
    /// 日志等级：接口交互
    /// </summary>
    public static class InteractionSign
    {
        public const int ParamsEmpty = 6;
    }

    /// <summary>
    /// 日志等级：来源平台
    /// </summary>
    public static class LogSourcePlatform
    {
        public const int LOG_SOURCE_CLIENT = 7;
    }

    public enum enumMemoryFileListenerState
    {
        stop, stoped, starting, runing, stoping
    }
}
