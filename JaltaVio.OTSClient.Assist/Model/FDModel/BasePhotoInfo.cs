/*
 * Stores extracted base photo features and the frameId they came from.
 */
using System;

namespace JaltaVio.OTSClient.Assist.Model.FDModel
{
    public class BasePhotoInfo
    {
        public float[] basePhotoFloats { get; set; }
        public Guid frameId { get; set; } = Guid.Empty;
    }
}
