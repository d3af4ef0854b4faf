/*
 * Empty model class; it declares no members and carries no data.
 */
namespace JaltaVio.OTSClient.Assist.Business.IMBusiness.TXIM.Model
{
    public class TxImFunControlModel
    {
    }
}
