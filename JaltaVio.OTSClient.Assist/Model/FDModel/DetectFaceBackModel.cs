/*
 * One detected face: its confindence value and bounding rectangle.
 */
using System;
using System.Drawing;

namespace JaltaVio.OTSClient.Assist.Model.FDModel
{
    [Serializable]
    public class DetectFaceBackModel
    {
        public int confindence;
        public Rectangle rect;
    }
}
