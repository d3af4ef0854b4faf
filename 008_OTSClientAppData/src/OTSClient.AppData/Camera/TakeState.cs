namespace JaltaVio.OTSClient.AppData
{
    public enum enumTakeState
    {
        notUse = 0,
        takeing = 1,
        over = 2
    }
}
