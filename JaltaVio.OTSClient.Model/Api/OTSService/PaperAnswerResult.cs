/*
 * Carries one submitted answer sheet: record and arrangement ids, source address and time of
 * submission, tenant and organization fields, and the per-question answer details.
 */
using System;
using System.Collections.Generic;

namespace JaltaVio.OTSClient.Model.Api.OTSService
{
    public class PaperAnswerResult
    {
        /// <summary>
        /// 解答记录编号
        /// </summary>
        public string answerPaperRecordId { get; set; }
        /// <summary>
        /// 考试安排记录编号
        /// </summary>
        public string studentTestActivityScoreId { get; set; }
        public string arrangementId { get; set; }
        /// <summary>
        /// A string here, while ResultAnswerData and ParamsSubmitAnswerPaper carry an int named
        /// temp.
        /// </summary>
        public string tempsubmit { get; set; }
        public string sourceIp { get; set; }
        /// <summary>
        /// A non-nullable DateTime, so an unset value reads as DateTime.MinValue.
        /// </summary>
        public DateTime submitTime { get; set; }
        public string resourcePackageId { get; set; }
        public string organizationTypeId { get; set; }
        public string organizationCode { get; set; }
        /// <summary>
        /// 租户
        /// </summary>
        public string tenant { get; set; }
        /// <summary>
        /// 答题结果
        /// </summary>
        public List<AnswerPaperQuestionDetail> questionAnswerList { get; set; }
    }

}
