/*
 * Request and response for submitting an answer sheet; the response returns the score, time,
 * success and whether this submission counted.
 */
namespace JaltaVio.OTSClient.Model.Api.OTSService
{
    public class ParamsSubmitAnswerPaper
    {
        public string answerPaperRecordId { get; set; }
        public string arrangementId { get; set; }
        public string studentTestActivityScoreId { get; set; }
        /// <summary>
        /// Typed as object, so any answer shape, such as a ResultPaperAnswerResult, can be assigned
        /// and is serialized by its runtime type.
        /// </summary>
        public object paperAnswerResult { get; set; }
        public string sourceIp { get; set; }
        public int temp { get; set; }
        public string organizationTypeId { get; set; }
        public string organizationCode { get; set; }
        public string useDeviceType { get; set; }
    }
    public class ResultSubmitAnswerPaper
    {
        public string resourcePackageId { get; set; }
        /// <summary>
        /// 答卷编号
        /// </summary>
        public string answerPaperRecordId { get; set; }
        public bool returnAchievement { get; set; }
        public float currentScore { get; set; }
        public string sourceIp { get; set; }
        public int userTime { get; set; }
        /// <summary>
        /// A string, unlike the bool validSubmit below.
        /// </summary>
        public string success { get; set; }
        /// <summary>
        /// true 就是可用的提交 
        /// false 就是无用提交 点击了两次提交按钮，后面不会覆盖前一次提交的结果
        /// </summary>
        public bool validSubmit { get; set; }
        public string useDeviceType { get; set; }
    }
}
