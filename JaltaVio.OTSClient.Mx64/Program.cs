/*
 * Entry point that gives TxImMemoryFileControl a TIMService built from the getTIMInstance result,
 * then runs InitMemoryFile after InitTrtc.
 */
using JaltaVio.OTSClient.Assist.Business.IMBusiness;
using JaltaVio.OTSClient.Assist.Business.IMBusiness.TXIM.SDK;

namespace JaltaVio.OTSClient.Mx64
{
    class Program
    {
        static void Main(string[] args)
        {
            TxImMemoryFileControl.InitTrtc(new TIMService(ManageTIM.ITIMCloud.getTIMInstance()));
            TxImMemoryFileControl.InitMemoryFile();
        }
    }
}
