/*
 * Command names matched against the FunName of entries read from the control shared file.
 */
namespace JaltaVio.OTSClient.Assist.Business.IMBusiness
{
    public class TxImFunName
    {
        public const string OTS_TimFunRegisterTXIM = "OTS_TimFunRegisterTXIM";
        public const string OTS_TimUnInitTIM = "OTS_TimUnInitTIM";
    }
}
