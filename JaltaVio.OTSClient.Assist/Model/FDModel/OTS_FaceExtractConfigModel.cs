/*
 * Comparison settings; isUse gates the loop, and a detectInterval of 500 or less means 60000 ms.
 */
using System;

namespace JaltaVio.OTSClient.Assist.Model.FDModel
{
    [Serializable]
    public class OTS_FaceExtractConfigModel
    {
        public bool isUse { get; set; }
        public int detectInterval { get; set; }
    }
}
