/*
 * A data class for a base photo: the URLs default to empty strings, the Guid to Guid.Empty and
 * imageStr to null.
 */
using System;

namespace JaltaVio.OTSClient.AppData
{
    public class ViewFaceCoreBasePhotoModel
    {
        public string basePhotoUrl { get; set; } = string.Empty;
        public string basePhotoLocalUrl { get; set; } = string.Empty;
        public Guid photoGuid { get; set; } = Guid.Empty;
        public string imageStr { get; set; }
    }
}
