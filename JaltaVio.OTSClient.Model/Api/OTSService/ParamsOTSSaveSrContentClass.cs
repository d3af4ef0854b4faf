/*
 * Request for saving one recording: it names the answer record, arrangement, question and
 * extension, and carries the content as text.
 */
namespace JaltaVio.OTSClient.Model.Api.OTSService
{
    /// <summary>
    /// 保存声音参数模型
    /// </summary>
    public class OTSSaveSrContentParamModel
    {
        public string answerPaperRecordId { get; set; }
        public string arrangementId { get; set; }
        public string extName { get; set; }
        public string questionId { get; set; }
        public string streamStr { get; set; }
    }
}
