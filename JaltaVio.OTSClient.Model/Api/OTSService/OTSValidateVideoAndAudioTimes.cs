namespace JaltaVio.OTSClient.Model.Api.OTSService
{
    /// <summary>
    /// Request naming one question within one answer record of one arrangement; all three ids are
    /// plain strings.
    /// </summary>
    public class OTSValidateVideoAndAudioTimesParamModel
    {
        /// <summary>
        /// 考试安排编号
        /// </summary>
        public string arrangementId { get; set; }
        /// <summary>
        /// 解答试卷记录编号
        /// </summary>
        public string answerPaperRecordId { get; set; }
        /// <summary>
        /// 试题编号
        /// </summary>
        public string questionId { get; set; }
    }
}
