/*
 * Carries a single process id as an instance property.
 */
namespace JaltaVio.OTSClient.Assist.Model
{
    public class OtsClientAppInfoModel
    {
        public int pid { get; set; }
    }
}
