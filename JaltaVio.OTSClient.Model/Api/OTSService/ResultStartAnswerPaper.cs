/*
 * Models starting an answer sheet and the answers kept for it. ParamsStartAnswerPaper is the
 * request and ResultStartAnswerPaper the response, whose paper nests sections (psOutputDto), each
 * section's questions, and per question its answer areas with options, earlier answer records,
 * categories and sub-questions of the same question type; the type names spell out this path with
 * underscores. ResultAnswerData holds the session's answer state: every property of
 * ParamsSubmitAnswerPaper has a same-named property in it, and its paperAnswerResult starts with
 * an empty question list, so answers can be added to a new instance without null checks.
 */
using System.Collections.Generic;

namespace JaltaVio.OTSClient.Model.Api.OTSService
{
    /// <summary>
    /// The counters canNotEnterOverTimes, soundRecordingQuestionAnswerTimes and
    /// videoAndAudioPlaybackTimes are strings, so raising one means parsing, adding and formatting
    /// back: "2" becomes 2, then 3, then "3".
    /// </summary>
    public class ResultAnswerData
    {
        /// <summary>
        /// 学生考试记录编号
        /// </summary>
        public string answerPaperRecordId { get; set; }
        /// <summary>
        /// 延迟交卷阅卷
        /// </summary>
        public string delayPapersAutoGradePolicy { get; set; }
        /// <summary>
        /// 考试安排编号
        /// </summary>
        public string arrangementId { get; set; }
        public string studentTestActivityScoreId { get; set; }
        /// <summary>
        /// A string here, while ResultStartAnswerPaper_paper.judgementmode is an int.
        /// </summary>
        public string judgementmode { get; set; }
        public string sourceIp { get; set; }
        /// <summary>
        /// An int, as is ParamsSubmitAnswerPaper.temp, so the value passes across without
        /// conversion.
        /// </summary>
        public int temp { get; set; }
        public string organizationTypeId { get; set; }
        public string organizationCode { get; set; }
        /// <summary>
        /// 是否使用pc端还是手机端提交试卷，iphone,android.
        /// </summary>
        public string useDeviceType { get; set; }
        /// <summary>
        /// 不能进入考场未打卡次数
        /// </summary>
        public string canNotEnterOverTimes { get; set; }
        /// <summary>
        /// 录音已播放次数
        /// </summary>
        public string soundRecordingQuestionAnswerTimes { get; set; }
        /// <summary>
        /// 视频已播放次数
        /// </summary>
        public string videoAndAudioPlaybackTimes { get; set; }
        /// <summary>
        /// 当前学员考试记录照片
        /// </summary>
        public string userFaceImageUrl { get; set; } = "";
        /// <summary>
        /// 答题结果
        /// </summary>
        public ResultPaperAnswerResult paperAnswerResult { get; set; } = new ResultPaperAnswerResult();
    }

    /// <summary>
    /// questionAnswerList is created empty, so Add works on a new instance, though a caller can
    /// still assign null to it.
    /// </summary>
    public class ResultPaperAnswerResult
    {
        /// <summary>
        /// 学生考试记录编号
        /// </summary>
        public string answerPaperRecordId { get; set; }
        /// <summary>
        /// 答题
        /// </summary>
        public List<ResultQuestionAnswerList> questionAnswerList { get; set; } = new List<ResultQuestionAnswerList>();
    }

    /// <summary>
    /// Same three members as LocalTempSaveDataItem, so converting between them is a field-by-field
    /// copy that has to recurse into subQuestionAnswerList.
    /// </summary>
    public class ResultQuestionAnswerList
    {
        /// <summary>
        /// 试题编号
        /// </summary>
        public string questionId { get; set; }
        /// <summary>
        /// 答案内容
        /// </summary>
        public string content { get; set; }
        /// <summary>
        /// Not initialised, unlike the list in ResultPaperAnswerResult, so it is null unless set;
        /// recursive code has to check for null before iterating.
        /// </summary>
        public List<ResultQuestionAnswerList> subQuestionAnswerList { get; set; }
    }
    /// <summary>
    /// Shares its three members with ParamsStartAnswerPaperWithPhotoByClient, which adds the photo
    /// fields.
    /// </summary>
    public class ParamsStartAnswerPaper
    {
        /// <summary>
        /// 考试安排编号
        /// </summary>
        public string arrangementId { get; set; }
        /// <summary>
        /// 资源包
        /// </summary>
        public string resourcePackageId { get; set; }
        /// <summary>
        /// 用户检查码
        /// </summary>
        public string userCheckCode { get; set; }
    }
    /// <summary>
    /// Response to starting a sheet. ResultStartAnswerPaperWithPhotoByClient derives from it, so
    /// members added here also appear there.
    /// </summary>
    public class ResultStartAnswerPaper
    {
        /// <summary>
        /// 考试安排编号
        /// </summary>
        public string arrangementId { get; set; }
        /// <summary>
        /// 角色
        /// </summary>
        public string role { get; set; }
        public string realpath { get; set; }
        /// <summary>
        /// 标题
        /// </summary>
        public string title { get; set; }
        public string strcode { get; set; }
        /// <summary>
        /// 考生编号
        /// </summary>
        public string studentTestActivityScoreId { get; set; }
        public string subjectId { get; set; }
        /// <summary>
        /// 考试中作答开启拍照
        /// </summary>
        public bool takePhotoInTest { get; set; }
        /// <summary>
        /// 试卷
        /// </summary>
        public ResultStartAnswerPaper_paper paper { get; set; }
        /// <summary>
        /// 最小交卷时间
        /// </summary>
        public int minimumCommitTime { get; set; }
        /// <summary>
        /// Elapsed time as an int; like minimumCommitTime, tempSaveAnswerTime and paperTime, its
        /// unit is not fixed by this class.
        /// </summary>
        public int useTime { get; set; }
        /// <summary>
        /// 自动保存时间
        /// </summary>
        public int tempSaveAnswerTime { get; set; }
        public bool timeLimitEnabled { get; set; }
        /// <summary>
        /// 开始时间
        /// </summary>
        public string startTime { get; set; }
        public int takePhotoAutomaticSubmitTime { get; set; }
        /// <summary>
        /// 试卷乱序
        /// </summary>
        public int paperOrder { get; set; }
        public bool closePageAfterSubmit { get; set; }
        /// <summary>
        /// 租户
        /// </summary>
        public string tenant { get; set; }
        /// <summary>
        /// 缓存保存
        /// </summary>
        public bool tempSaveAnswer { get; set; }
        public bool viewStructure { get; set; }
        public int tempSaveAnswerExpire { get; set; }
        public string detection { get; set; }
        public string resourcePackageId { get; set; }
        public bool startPaperResponse { get; set; }
        /// <summary>
        /// 异常强制回试题页面
        /// </summary>
        public string stayInPage { get; set; }
        public string currentStatus { get; set; }
        public bool isEntranceExams { get; set; }
        public bool needCheckCode { get; set; }
        /// <summary>
        /// 考试安排名称
        /// </summary>
        public string arrangementName { get; set; }
        /// <summary>
        /// 题面展示
        /// </summary>
        public int paperLayoutMode { get; set; }
        /// <summary>
        /// 学员人脸照片地址
        /// </summary>
        public string userFaceImageUrl { get; set; }
        /// <summary>
        /// The started sheet's record id, under the same name that ResultAnswerData and
        /// ParamsSubmitAnswerPaper use.
        /// </summary>
        public string answerPaperRecordId { get; set; }
        /// <summary>
        /// 答题时禁止复制粘贴
        /// </summary>
        public bool banCopy { get; set; }
        /// <summary>
        /// 延迟交卷阅卷
        /// </summary>
        public bool delayPapersAutoGradePolicy { get; set; }
        /// <summary>
        /// 考试中作答限制交卷时间
        /// </summary>
        public int takePhotoInMinimumCommitTime { get; set; }
        public int paperTime { get; set; }
    }

    /// <summary>
    /// The paper itself. Its score is a decimal, while the answer-details model uses float, and C#
    /// needs an explicit cast in both directions between them.
    /// </summary>
    public class ResultStartAnswerPaper_paper
    {
        /// <summary>
        /// An int here, while ResultQueryAnswerPaperDetails.achievementType is a string.
        /// </summary>
        public int achievementType { get; set; }
        public int currentQuestionNum { get; set; }
        public string paperCategoryId { get; set; }
        /// <summary>
        /// A length kept as a string, unlike the int time fields on the response.
        /// </summary>
        public string answerTimeLength { get; set; }
        public string creatorId { get; set; }
        public List<string> questionCategoryItemCodes { get; set; }
        /// <summary>
        /// 难易度
        /// </summary>
        public int difficultyDegree { get; set; }
        public bool showComment { get; set; }
        public int isPrivate { get; set; }
        public int judgementmode { get; set; }
        public bool showTotalScore { get; set; }
        public int paperForm { get; set; }
        public bool showEachScore { get; set; }
        /// <summary>
        /// 试卷结构
        /// </summary>
        public List<ResultStartAnswerPaper_paper_psOutputDto> psOutputDto { get; set; }
        public string number { get; set; }
        /// <summary>
        /// A decimal total, which keeps a value such as 0.1 exact where a float would round it.
        /// </summary>
        public decimal score { get; set; }
        public string name { get; set; }
        public string questionCategoryId { get; set; }
        public bool showQuestionCount { get; set; }
        public int lastSubmitQuestionTime { get; set; }
        /// <summary>
        /// An int here; the answer-details model carries comprehensive as a bool.
        /// </summary>
        public int comprehensive { get; set; }
        public int usedCount { get; set; }
    }



    /// <summary>
    /// One section of the paper. Its scores come in two forms: realEachScore as a float? that can
    /// be null, and totalscore and eachQuestionScore as strings.
    /// </summary>
    public class ResultStartAnswerPaper_paper_psOutputDto
    {
        /// <summary>
        /// 试题列表
        /// </summary>
        public List<ResultStartAnswerPaper_paper_psOutputDto_paperQuestionList> paperQuestionList { get; set; }
        /// <summary>
        /// Nullable, so an absent value stays null instead of reading as 0; check HasValue or use
        /// GetValueOrDefault() before arithmetic.
        /// </summary>
        public float? realEachScore { get; set; }
        /// <summary>
        /// 层级数
        /// </summary>
        public int level { get; set; }
        /// <summary>
        /// 总分
        /// </summary>
        public string totalscore { get; set; }
        /// <summary>
        /// 每题分数
        /// </summary>
        public string eachQuestionScore { get; set; }
        public string sequencenumber { get; set; }
        public string usedsequence { get; set; }
        /// <summary>
        /// 分数是否相同
        /// </summary>
        public bool isSameScore { get; set; }
        /// <summary>
        /// As in the details model, sections are linked only through this string, with no child
        /// list.
        /// </summary>
        public string parentId { get; set; }
        /// <summary>
        /// An int order, separate from the string sequencenumber and usedsequence above.
        /// </summary>
        public int sequence { get; set; }
        public int totalquestion { get; set; }
        /// <summary>
        /// 结构名称
        /// </summary>
        public string name { get; set; }
        public string comment { get; set; }
        /// <summary>
        /// 结构编号
        /// </summary>
        public string id { get; set; }
    }
    /// <summary>
    /// One question. subqustionList reuses this type for nested questions and is null unless set,
    /// so walking a question tree has to check for null at each level.
    /// </summary>
    public class ResultStartAnswerPaper_paper_psOutputDto_paperQuestionList
    {
        /// <summary>
        /// 答题过程
        /// </summary>
        public string solvingProcess { get; set; }
        public string sequenceNumber { get; set; }
        /// <summary>
        /// Same name and type as ResultQuestionAnswerList.questionId.
        /// </summary>
        public string questionId { get; set; }
        /// <summary>
        /// 答题记录
        /// </summary>
        public List<ResultStartAnswerPaper_paper_psOutputDto_paperQuestionList_answerRecord> answerRecord { get; set; }
        /// <summary>
        /// 题目类型名称
        /// </summary>
        public string questiontypename { get; set; }
        /// <summary>
        /// 难易度
        /// </summary>
        public int difficultyDegree { get; set; }
        public string usedsequence { get; set; }
        /// <summary>
        /// A list here, while the details model holds answerArea as a single object of this element
        /// type.
        /// </summary>
        public List<ResultStartAnswerPaper_paper_psOutputDto_paperQuestionList_answerArea> answerArea { get; set; }
        /// <summary>
        /// 答题模式
        /// </summary>
        public string answerMode { get; set; }
        public int sequence { get; set; }
        public decimal score { get; set; }
        /// <summary>
        /// 判题模式
        /// </summary>
        public int judgmentMode { get; set; }
        /// <summary>
        /// A single string, kept apart from the earlier answers in answerRecord.
        /// </summary>
        public string answer { get; set; }
        /// <summary>
        /// 子题
        /// </summary>
        public List<ResultStartAnswerPaper_paper_psOutputDto_paperQuestionList> subqustionList { get; set; }
        /// <summary>
        /// 题目类型
        /// </summary>
        public List<ResultStartAnswerPaper_paper_psOutputDto_paperQuestionList_category> category { get; set; }
        /// <summary>
        /// 空方格情况
        /// </summary>
        public string answerAreaStyle { get; set; }
        /// <summary>
        /// 题目描述
        /// </summary>
        public string stem { get; set; }
        /// <summary>
        /// 试题批次
        /// </summary>
        public string batchNumber { get; set; }
    }
    public class ResultStartAnswerPaper_paper_psOutputDto_paperQuestionList_category
    {
        public string code { get; set; }
        public string name { get; set; }
    }
    /// <summary>
    /// One earlier answer: content text, correct as an int rather than a bool, and answerScore as a
    /// decimal.
    /// </summary>
    public class ResultStartAnswerPaper_paper_psOutputDto_paperQuestionList_answerRecord
    {
        public string content { get; set; }
        public int correct { get; set; }
        public decimal answerScore { get; set; }
    }

    /// <summary>
    /// optionList starts as an empty list, so a question without options loops zero times instead
    /// of throwing, unless the list is replaced with null.
    /// </summary>
    public class ResultStartAnswerPaper_paper_psOutputDto_paperQuestionList_answerArea
    {
        /// <summary>
        /// 选项列表
        /// </summary>
        public List<ResultStartAnswerPaper_paper_psOutputDto_paperQuestionList_answerArea_optionList> optionList { get; set; } = new List<ResultStartAnswerPaper_paper_psOutputDto_paperQuestionList_answerArea_optionList>();
    }
    /// <summary>
    /// One choice; its score is a decimal like the question's score, and sequence gives its
    /// position as an int.
    /// </summary>
    public class ResultStartAnswerPaper_paper_psOutputDto_paperQuestionList_answerArea_optionList
    {
        /// <summary>
        /// 选项编号
        /// </summary>
        public string id { get; set; }
        /// <summary>
        /// 选项内容
        /// </summary>
        public string content { get; set; }
        public int sequence { get; set; }
        public decimal score { get; set; }
        public bool isInput { get; set; }
    }
}
