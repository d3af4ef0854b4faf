/*
 * Pairs the query parameters for a student's activity types in one course with the result: totals
 * for the student, then one entry per activity type.
 */
using System.Collections.Generic;

namespace JaltaVio.OTSClient.Model.Api.OTSService
{
    public class ParamsQueryActivityTypeListByStudentIdAndCourseCode
    {
        public string coursecode { get; set; }
        public string userid { get; set; }
        /// <summary>
        /// Defaults to 1, so callers that never set it still send that value.
        /// </summary>
        public int answerWay { get; set; } = 1;
        /// <summary>
        /// Defaults to an empty string rather than null.
        /// </summary>
        public string arrangementIds { get; set; } = "";
    }
    public class ResultQueryActivityTypeListByStudentIdAndCourseCode
    {
        public int nofinished { get; set; }
        /// <summary>
        /// 总数
        /// </summary>
        public int total { get; set; }
        public string userid { get; set; }
        public string realname { get; set; }
        /// <summary>
        /// 考试类型
        /// </summary>
        public List<ResultQueryActivityTypeListByStudentIdAndCourseCode_ActivityTypes> ActivityTypes { get; set; }
    }
    public class ResultQueryActivityTypeListByStudentIdAndCourseCode_ActivityTypes
    {
        /// <summary>
        /// 总作答次数
        /// </summary>
        public string totalcnt { get; set; }
        /// <summary>
        /// Like totalcnt, a count carried as a string, so any arithmetic has to parse it first.
        /// </summary>
        public string needcnt { get; set; }
        /// <summary>
        /// 类型名称
        /// </summary>
        public string activityTypeName { get; set; }
        /// <summary>
        /// 类型id
        /// </summary>
        public string id { get; set; }
        public string displayImg { get; set; }
        /// <summary>
        /// An int, not a bool, as is takePhotoInTest below, so checks compare numbers.
        /// </summary>
        public int isMockTestType { get; set; }
        public int takePhotoInTest { get; set; }
    }


}
