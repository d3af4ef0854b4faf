/*
 * Data holder pairing an OIM filter string with a message body.
 */
namespace JaltaVio.OTSClient.Assist.Business.IMBusiness.TXIM.Model
{
    public class OimMsgToTxImMsg
    {
        public string OimFilter { get; set; }
        public string MsgBody { get; set; }
    }
}
