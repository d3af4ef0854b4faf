/*
 * Holds one shared base-photo model instance, created at type initialization.
 */
namespace JaltaVio.OTSClient.AppData
{
    public class ViewFaceCoreBasePhotoData
    {
        public static ViewFaceCoreBasePhotoModel basePhotoRelateData { get; set; } = new ViewFaceCoreBasePhotoModel();
    }
}
