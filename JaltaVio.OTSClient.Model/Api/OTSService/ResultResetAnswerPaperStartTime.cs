/*
 * Request and response for resetting an answer sheet's start time; the response echoes the record
 * id and user consent and returns useTime as an int and nowTime as a string.
 */
namespace JaltaVio.OTSClient.Model.Api.OTSService
{
    public class ParamsResetAnswerPaperStartTime
    {
        /// <summary>
        /// 学生确认未拍照情况下继续考试
        /// </summary>
        public bool agreeByUser { get; set; }
        /// <summary>
        /// 学生考试记录编号
        /// </summary>
        public string answerPaperId { get; set; }
        /// <summary>
        /// 重置类型
        /// </summary>
        public int type { get; set; }
        /// <summary>
        /// 考试安排编号
        /// </summary>
        public string arrangementId { get; set; }
    }
    public class ResultResetAnswerPaperStartTime
    {
        public bool agreeByUser { get; set; }
        public int useTime { get; set; }
        public string answerPaperId { get; set; }
        public string nowTime { get; set; }
    }
}
