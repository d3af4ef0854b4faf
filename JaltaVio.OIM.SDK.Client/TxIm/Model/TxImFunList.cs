/*
 * Serializable command list, starting empty, that the control shared file's JSON is parsed into.
 */
using System.Collections.Generic;

namespace JaltaVio.OTSClient.Assist.Business.IMBusiness.TXIM.Model
{
    [System.Serializable]
    public class TxImFunList
    {
        public List<TxImFunModel> FunList { get; set; } = new List<TxImFunModel>();
    }
}
