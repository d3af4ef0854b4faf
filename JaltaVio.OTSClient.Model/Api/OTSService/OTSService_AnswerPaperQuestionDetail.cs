using System.Collections.Generic;

namespace JaltaVio.OTSClient.Model.Api.OTSService
{
    /// <summary>
    /// Recursive type. subQuestionAnswerList holds the same type and is null unless set, so check
    /// it for null at each level when walking the tree.
    /// </summary>
    public class AnswerPaperQuestionDetail
    {
        public string questionId { set; get; }
        /// <summary>
        /// 答案内容
        /// </summary>
        public string content { get; set; }
        /// <summary>
        /// 是否留空，留空为1，非留空为0(A，B，....) , 字符串,分隔
        /// </summary>
        public int isleave { get; set; } = 0;
        /// <summary>
        /// 回答是否正正确，正确为1，错误为0
        /// </summary>
        public int correct { get; set; } = 0;
        /// <summary>
        /// 获得的分数
        /// </summary>
        public float answerScore { get; set; } = 0.0f;

        /// <summary>
        /// 子问题列表
        /// </summary>
        public  List<AnswerPaperQuestionDetail> subQuestionAnswerList { set; get; }
    }
}
