/*
 * Serializable state published to the OTS_TxImReturnModel shared file; IsUseTx defaults to true.
 */
using System;

namespace JaltaVio.OTSClient.Assist.Business.IMBusiness.TXIM.Model
{
    [Serializable]
    public class TxImReturnModel
    {
        /// <summary>
        /// 是否使用tx
        /// </summary>
            public bool IsUseTx { get; set; } = true;
    }
}
