namespace JaltaVio.OTSClient.Assist.Utils.GlobalLog
{
    public enum NowGlobalLogState
    {
        独立, 启动, 启动中, 运行中, 结束中, 结束
    }
}
