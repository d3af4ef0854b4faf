namespace JaltaVio.OTSClient.Model.Api.OTSService
{
    /// <summary>
    /// paperAnswerResult is typed object and is serialized by its runtime type.
    /// </summary>
    public class ParamsTempSaveAnswerPaper
    {
        /// <summary>
        /// 答卷编号
        /// </summary>
        public string answerPaperRecordId { get; set; }
        /// <summary>
        /// 考试安排编号
        /// </summary>
        public string arrangementId { get; set; }
        /// <summary>
        /// 答题结果
        /// </summary>
        public object paperAnswerResult { get; set; }
    }
    /// <summary>
    /// successFlag is text, not a bool; compare its string value.
    /// </summary>
    public class ResultTempSaveAnswerPaper
    {
        /// <summary>
        /// 随机拍照次数 
        /// </summary>
        public int photoInPocessTest { get; set; }
        /// <summary>
        /// 保存成功
        /// </summary>
        public string successFlag { get; set; }
    }
}
