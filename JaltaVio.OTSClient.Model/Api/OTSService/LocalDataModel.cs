/*
 * Holds one locally kept answer: a question id, its answer text, and the same shape nested for
 * each sub-question.
 */
using System.Collections.Generic;

namespace JaltaVio.OTSClient.Model.Api.OTSService
{
    public class LocalTempSaveDataItem
    {
        /// <summary>
        /// 试题编号
        /// </summary>
        public string questionId { get; set; }
        /// <summary>
        /// 答案内容
        /// </summary>
        public string content { get; set; }
        public List<LocalTempSaveDataItem> subQuestionAnswerList { get; set; }
    }
}
