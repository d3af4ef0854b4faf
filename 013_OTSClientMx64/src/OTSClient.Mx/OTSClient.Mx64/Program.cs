using JaltaVio.OTSClient.Assist.Business.Common;
using JaltaVio.OTSClient.Assist.Business.IMBusiness;
using JaltaVio.OTSClient.Assist.Business.IMBusiness.TXIM.Callback;
using JaltaVio.OTSClient.Assist.Business.IMBusiness.TXIM.SDK;
using JaltaVio.OTSClient.Assist.Service.Impl;
using JaltaVio.OTSClient.Assist.Service.Interface;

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
