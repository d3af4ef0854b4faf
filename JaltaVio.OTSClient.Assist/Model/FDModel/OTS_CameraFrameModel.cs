/*
 * Frame metadata read as JSON; frames with isDetect set are skipped, and the scale factors, which
 * default to 1, are copied into detection results.
 */
using System;

namespace JaltaVio.OTSClient.Assist.Model.FDModel
{
    [Serializable]
    public class OTS_CameraFrameModel
    {
        public bool isDetect { get; set; }
        public Guid frameId { get; set; } = Guid.Empty;
        public double scaleW { get; set; } = 1;
        public double scaleH { get; set; } = 1;
    }
}
