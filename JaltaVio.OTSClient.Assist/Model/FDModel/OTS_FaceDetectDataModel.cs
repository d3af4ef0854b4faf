/*
 * Detection result written as JSON; frameId, which starts at Guid.Empty, ties it to one frame and
 * lets the loop skip repeats. detectState is false only when detection returned -1.
 */
using System;
using System.Collections.Generic;

namespace JaltaVio.OTSClient.Assist.Model.FDModel
{
    [Serializable]
    public class OTS_FaceDetectDataModel
    {
        public List<DetectFaceBackModel> detectData { get; set; }
        public bool detectState { get; set; }
        public Guid frameId { get; set; } = Guid.Empty;
        public double scaleW { get; set; } = 1;
        public double scaleH { get; set; } = 1;
    }
}
