/*
 * Request body whose only field is the arrangement id.
 */
namespace JaltaVio.OTSClient.Model.Api.OTSService
{
    /// <summary>
    /// 考试资质验证
    /// </summary> 
    public class ParamsactivityArrangementQualificationTest
    {
        public string arrangementId { get; set; }
    }
}
