/*
 * Comparison result written as JSON; extractState is copied from extractData.isSuccessful.
 */
namespace JaltaVio.OTSClient.Assist.Model.FDModel
{
    public class OTS_FaceExtractDataModel
    {
        public FaceExtractBackModel extractData { get; set; }
        public bool extractState { get; set; }
    }
}
