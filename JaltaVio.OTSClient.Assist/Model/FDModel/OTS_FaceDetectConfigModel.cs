/*
 * Detection settings read as JSON; detectInterval, default 1000, is the loop's sleep in
 * milliseconds, and pause stops frame reading without stopping config reads.
 */
using System;

namespace JaltaVio.OTSClient.Assist.Model.FDModel
{
    [Serializable]
    public class OTS_FaceDetectConfigModel
    {
        public int masterPId { get; set; }
        public int masterName { get; set; }
        public bool suicide { get; set; }
        public bool pause { get; set; }
        public int detectInterval { get; set; } = 1000;
    }
}
