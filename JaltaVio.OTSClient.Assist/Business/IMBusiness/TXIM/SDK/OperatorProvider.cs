/*
 * Provider builds a fresh, stateless OperatorProvider on each access; nothing is cached.
 */
namespace JaltaVio.OTSClient.Assist.Business.IMBusiness.TXIM.SDK
{
    public class OperatorProvider
    {
        public static OperatorProvider Provider
        {
            get
            {
                return new OperatorProvider();
            }
        }

    }
}
