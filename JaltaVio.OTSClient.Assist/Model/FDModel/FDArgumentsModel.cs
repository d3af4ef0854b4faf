/*
 * Carries a single face detection type string as a property.
 */
namespace JaltaVio.OTSClient.Assist.Model.FDModel
{
    public class FDArgumentsModel
    {
        public string faceDetectType { get; set; }
    }
}
