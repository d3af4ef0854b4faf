namespace JaltaVio.OTSClient.Business.OTSApi
{
    public static partial class OTSExamBusiness
    {
    }
}
