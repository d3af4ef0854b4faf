/*
 * Pairs the request for one answer sheet's details with the returned sheet: header fields and
 * display switches, then a list of paper sections, each holding questions that can nest
 * sub-questions to any depth. The question type reuses the answer-area type of the start-paper
 * model, but as a single object where that model has a list. Scores appear as floats in most
 * places and as strings in some section fields.
 */
using System.Collections.Generic;

namespace JaltaVio.OTSClient.Model.Api.OTSService
{
    public class ParamsQueryAnswerPaperDetails
    {
        /// <summary>
        /// 答卷编号
        /// </summary>
        public string answerPaperRecordId { get; set; }
        public string useType { get; set; }
    }
    /// <summary>
    /// The returned sheet; flat header fields come first, and the question tree hangs off
    /// paperStructures.
    /// </summary>
    public class ResultQueryAnswerPaperDetails
    {
        /// <summary>
        /// 成绩类型
        /// </summary>
        public string achievementType { get; set; }
        public string scoreid { get; set; }
        /// <summary>
        /// 查看详情成绩类型
        /// </summary>
        public string viewDetail { get; set; }
        public string realpath { get; set; }
        /// <summary>
        /// A float, so a score such as 85.5 is kept, but sums of many floats can drift by rounding.
        /// </summary>
        public float achievement { get; set; }
        public string title { get; set; }
        /// <summary>
        /// 是否显示总分
        /// </summary>
        public bool showTotalScore { get; set; }
        /// <summary>
        /// Per-question counterpart of showTotalScore; both are plain bools.
        /// </summary>
        public bool showEachScore { get; set; }
        /// <summary>
        /// 限时测评
        /// </summary>
        public bool timelimitenable { get; set; }
        public int useTime { get; set; }
        /// <summary>
        /// 租户
        /// </summary>
        public string tenant { get; set; }
        public string activityTypeId { get; set; }
        /// <summary>
        /// 考试安排编号
        /// </summary>
        public string arrangementid { get; set; }
        public bool viewStructure { get; set; }
        /// <summary>
        /// 异常强制交卷页面
        /// </summary>
        public string stayInPage { get; set; }
        /// <summary>
        /// 展示方式
        /// </summary>
        public string display { get; set; }
        /// <summary>
        /// A time kept as a string, as is quesstarttime below, so comparing or subtracting them
        /// needs parsing first.
        /// </summary>
        public string quessubmittime { get; set; }
        /// <summary>
        /// 题面展示
        /// </summary>
        public int paperLayoutMode { get; set; }
        /// <summary>
        /// 答题交互
        /// </summary>
        public string quesResponseMode { get; set; }
        /// <summary>
        /// Null unless set; each entry carries its own questions list.
        /// </summary>
        public List<ResultQueryAnswerPaperDetails_paperStructures> paperStructures { get; set; }
        public string realname { get; set; }
        /// <summary>
        /// 提交阅卷反馈-存储阅卷人的评语
        /// </summary>
        public string questionJudgeContent { get; set; }
        /// <summary>
        /// 批阅
        /// </summary>
        public string judgeContent { get; set; }
        /// <summary>
        /// 查看批阅
        /// </summary>
        public string viewCorrection { get; set; }
        public string answerPaperRecordId { get; set; }
        public string recordStatus { get; set; }
        /// <summary>
        /// 考试安排名称
        /// </summary>
        public string arrangementname { get; set; }
        /// <summary>
        /// 得分百分比
        /// </summary>
        public float scorePercent { get; set; }
        /// <summary>
        /// 是否显示题目数量
        /// </summary>
        public bool showQuestionCount { get; set; }
        /// <summary>
        /// 显示之前作答回顾
        /// </summary>
        public bool canViewAnswer { get; set; }
        /// <summary>
        /// A bool here, while the start-paper model's paper carries comprehensive as an int.
        /// </summary>
        public bool comprehensive { get; set; }
        public string quesstarttime { get; set; }
        public string username { get; set; }
        public string judgeId { get; set; }
        /// <summary>
        /// 状态
        /// </summary>
        public string status { get; set; }
    }

    /// <summary>
    /// One section of the paper. It has no list of child sections; its link to other sections is
    /// only the string parentId, so any nesting has to be resolved by matching ids.
    /// </summary>
    public class ResultQueryAnswerPaperDetails_paperStructures
    {
        public string sequenceNumber { get; set; }
        /// <summary>
        /// 题数
        /// </summary>
        public int questionQuantity { get; set; }
        /// <summary>
        /// A string, while the start-paper section carries realEachScore as a float?.
        /// </summary>
        public string realEachScore { get; set; }
        /// <summary>
        /// 显示批阅 0：不显示 1：显示
        /// </summary>
        public int judgeview { get; set; }
        public string blankLineNum { get; set; }
        /// <summary>
        /// Null unless set; each question may hold its own subQuestions.
        /// </summary>
        public List<ResultQueryAnswerPaperDetails_paperStructures_questions> questions { get; set; }
        public string scale { get; set; }
        /// <summary>
        /// 评分
        /// </summary>
        public string eachAnswerScore { get; set; }
        /// <summary>
        /// 分数是否相同
        /// </summary>
        public bool isSameScore { get; set; }
        public string usedsequence { get; set; }
        public string parentId { get; set; }
        /// <summary>
        /// Integer position, kept beside the string sequenceNumber and usedsequence.
        /// </summary>
        public int sequence { get; set; }
        public float score { get; set; }
        public string name { get; set; }
        public string judgementRuleCode { get; set; }
        public string comment { get; set; }
        public string id { get; set; }
    }
    /// <summary>
    /// One question in a section. subQuestions reuses this same type, so code walking the tree has
    /// to recurse and stop on a null or empty list.
    /// </summary>
    public class ResultQueryAnswerPaperDetails_paperStructures_questions
    {
        /// <summary>
        /// 答题过程
        /// </summary>
        public string solvingProcess { get; set; }
        /// <summary>
        /// A string label, separate from the int sequenceinstructure further down.
        /// </summary>
        public string sequenceNumber { get; set; }
        /// <summary>
        /// isleave and answerStatus are ints, not bools, so tests compare numbers.
        /// </summary>
        public int isleave { get; set; }
        public int answerStatus { get; set; }
        /// <summary>
        /// 展示批阅
        /// </summary>
        public int judgeview { get; set; }
        /// <summary>
        /// 上一试题id
        /// </summary>
        public string previousQuestionId { get; set; }
        public float answerScore { get; set; }
        /// <summary>
        /// A string here, while the start-paper question stores difficultyDegree as an int.
        /// </summary>
        public string difficultyDegree { get; set; }
        /// <summary>
        /// 子题
        /// </summary>
        public List<ResultQueryAnswerPaperDetails_paperStructures_questions> subQuestions { get; set; }
        public bool answerCorrect { get; set; }
        /// <summary>
        /// A string here, while the start-paper question's judgmentMode is an int.
        /// </summary>
        public string judgementmode { get; set; }
        /// <summary>
        /// 答题区域
        /// </summary>
        public ResultStartAnswerPaper_paper_psOutputDto_paperQuestionList_answerArea answerArea { get; set; }
        public string usedsequence { get; set; }
        /// <summary>
        /// 答题模式
        /// </summary>
        public string answerMode { get; set; }
        /// <summary>
        /// 分数
        /// </summary>
        public float score { get; set; }
        /// <summary>
        /// 题目编号
        /// </summary>
        public string number { get; set; }
        /// <summary>
        /// 题目类型
        /// </summary>
        public string questionTypeName { get; set; }
        /// <summary>
        /// 答案
        /// </summary>
        public ResultQueryAnswerPaperDetails_paperStructures_questions_answer answer { get; set; }
        /// <summary>
        /// 作答回顾里的答案内容
        /// </summary>
        public string answerContent { get; set; }
        /// <summary>
        /// 解析
        /// </summary>
        public string judgecontent { get; set; }
        /// <summary>
        /// 试卷中从1开始的序列号
        /// </summary>
        public int sequenceinstructure { get; set; }
        /// <summary>
        /// 题目Id
        /// </summary>
        public string id { get; set; }
        /// <summary>
        /// A single category object, whereas the start-paper question carries a list of categories
        /// with a different shape.
        /// </summary>
        public ResultQueryAnswerPaperDetails_paperStructures_questions_category category { get; set; }
        /// <summary>
        /// 题目描述
        /// </summary>
        public string stem { get; set; }
    }
    /// <summary>
    /// Wraps only the standard answer's id; no answer text is carried.
    /// </summary>
    public class ResultQueryAnswerPaperDetails_paperStructures_questions_answer
    {
        /// <summary>
        /// 标准答案id
        /// </summary>
        public string id { get; set; }
    }
    public class ResultQueryAnswerPaperDetails_paperStructures_questions_category
    {
        public string mainLevelItemName { get; set; }
        public string code { get; set; }
        public string display { get; set; }
        public string value { get; set; }
        public string mainLevelItemCode { get; set; }
    }



}
