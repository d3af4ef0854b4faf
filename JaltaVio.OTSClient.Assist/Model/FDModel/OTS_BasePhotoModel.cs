/*
 * Base photo request and reply block; replies set state 1 on success, 2 otherwise.
 */
using System;

namespace JaltaVio.OTSClient.Assist.Model.FDModel
{
    public class OTS_BasePhotoModel
    {
        public int state { get; set; }
        public bool isStart { get; set; }
        public Guid frameId { get; set; } = Guid.Empty;
    }
}
