/*
 * Models the check made before an answer sheet starts: the request carries the arrangement id, a
 * face-test flag and an access code; the result carries a message, a state, a target and the paper
 * data as strings, plus enum fields for navigation, target page, exam type and the face checks.
 * Each enum field uses Newtonsoft's StringEnumConverter, so it is written and read by member name;
 * navType, for example, appears as "showMessageNoGo" rather than as a number.
 */
using Newtonsoft.Json;

namespace JaltaVio.OTSClient.Model.Api.OTSService
{
    /// <summary>
    /// isFaceTest is an int in both this request and the result, so it copies across without
    /// conversion.
    /// </summary>
    public class ParamsCheckStartAnswerPaper
    {
        /// <summary>
        /// 考试安排编号
        /// </summary>
        public string arrangementId { get; set; }
        /// <summary>
        /// 人脸识别抽查
        /// </summary>
        public int isFaceTest { get; set; }
        /// <summary>
        /// 接入码
        /// </summary>
        public string checkCode { get; set; }
    }
    /// <summary>
    /// The enum fields are preset (showMessageNoGo, startCheck, exam, photo), so an instance built
    /// without them, or read from a payload that omits them, keeps those values; the string goWhere
    /// is separate from the examGoWhere enum and is not kept in step with it.
    /// </summary>
    public class ResultCheckStartAnswerPaper
    {
        /// <summary>
        /// 显示提示消息内容
        /// </summary>
        public string message { get; set; }
        /// <summary>
        /// 状态
        /// </summary>
        public int state { get; set; }
        public int isFaceTest { get; set; }
        /// <summary>
        /// 跳转去处
        /// </summary>
        public string goWhere { get; set; }
        /// <summary>
        /// 试卷内容
        /// </summary>
        public string answerPaperData { get; set; }

        /// <summary>
        /// 试卷数据
        /// </summary>
        public string paperData { get; set; } = "";

        /// <summary>
        /// 导航类型
        /// </summary>
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public enumNavType navType { get; set; } = enumNavType.showMessageNoGo;
        /// <summary>
        /// 跳转去的页面
        /// </summary>
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public enumGoWhere examGoWhere { get; set; } = enumGoWhere.startCheck;
        /// <summary>
        /// 考试类型
        /// </summary>
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public enumExamType examType { get; set; } = enumExamType.exam;
        /// <summary>
        /// 是否需要人脸识别
        /// </summary>
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public enumExamPageCheckType examPageCheckType { get; set; } = enumExamPageCheckType.photo;
        /// <summary>
        /// 是否需要人脸识别，开始考试时
        /// </summary>
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public enumExamCheckType stratExamCheckType { get; set; } = enumExamCheckType.photo;
        /// <summary>
        /// 是否需要人脸识别，结束考试时
        /// </summary>
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public enumExamCheckType endExamCheckType { get; set; } = enumExamCheckType.photo;
    }
}
