/*
 * Pairs the parameters for listing a student's arrangements of one activity type in a course with
 * the paged result. Each arrangement carries its attempt counters and scores as strings and a
 * details list with one entry per answer record, each with its own score, times, statuses and a
 * view flag.
 */
using System.Collections.Generic;

namespace JaltaVio.OTSClient.Model.Api.OTSService
{
    public class ParamsQueryStudentArrangementListByTypeIdAndCoursecode
    {
        public string coursecode { get; set; }
        public string userid { get; set; }
        public string activitytypeid { get; set; }
        public int status { get; set; }
        public string fulltext { get; set; }
        /// <summary>
        /// pageSize and pageNo both default to 0 unless the caller sets them.
        /// </summary>
        public int pageSize { get; set; }
        public int pageNo { get; set; }
        /// <summary>
        /// Unlike the same-named field of ParamsQueryActivityTypeListByStudentIdAndCourseCode, this
        /// has no default and stays null unless set.
        /// </summary>
        public string arrangementIds { get; set; }
        /// <summary>
        /// A string, even though its name is a count.
        /// </summary>
        public string testCount { get; set; }
        /// <summary>
        /// Defaults to 1, matching the activity-type query parameters.
        /// </summary>
        public int answerWay { get; set; } = 1; 
    }
    public class ResultQueryStudentArrangementListByTypeIdAndCoursecode
    {
        /// <summary>
        /// An int total, beside nofinishcnt, which is a string.
        /// </summary>
        public int total { get; set; }
        public string activitytypeid { get; set; }
        public string activitytypename { get; set; }
        public string nofinishcnt { get; set; }
        /// <summary>
        /// 考试安排
        /// </summary>
        public List<ResultQueryStudentArrangementListByTypeIdAndCoursecode_ActivityArrangements> ActivityArrangements { get; set; }
    }
    /// <summary>
    /// One arrangement row. currentcnt, cnt, needcnt, alreandycnt and alreadyexamcnt are all
    /// strings, so comparing attempts has to parse them first: compared as text, "3" sorts after
    /// "10".
    /// </summary>
    public class ResultQueryStudentArrangementListByTypeIdAndCoursecode_ActivityArrangements
    {
        public string submittime { get; set; }
        /// <summary>
        /// 课程名称
        /// </summary>
        public string coursename { get; set; }
        public string currentcnt { get; set; }
        public string cnt { get; set; }
        /// <summary>
        /// 考试安排名称
        /// </summary>
        public string testactivityarrangementname { get; set; }
        /// <summary>
        /// Start and end times are strings; no date type is imposed.
        /// </summary>
        public string endtime { get; set; }
        public string starttime { get; set; }
        public string answeragainflag { get; set; }
        /// <summary>
        /// 测试时间
        /// </summary>
        public string answertime { get; set; }
        public string needcnt { get; set; }
        public string alreandycnt { get; set; }
        /// <summary>
        /// 安排编号
        /// </summary>
        public string testactivityarrangementid { get; set; }
        /// <summary>
        /// 已考次数
        /// </summary>
        public string alreadyexamcnt { get; set; }
        /// <summary>
        /// 解答情况
        /// </summary>
        public List<ResultQueryStudentArrangementListByTypeIdAndCoursecode_ActivityArrangements_details> details { get; set; }
        /// <summary>
        /// The final score is a string, as is each detail's score.
        /// </summary>
        public string finalscore { get; set; }
        /// <summary>
        /// 成绩类型
        /// </summary>
        public string achievementtype { get; set; }
        public string paperid { get; set; }
    }
    /// <summary>
    /// One answer record of the arrangement, with its own string score, times and statuses.
    /// </summary>
    public class ResultQueryStudentArrangementListByTypeIdAndCoursecode_ActivityArrangements_details
    {
        /// <summary>
        /// 解答时间
        /// </summary>
        public string submittime { get; set; }
        /// <summary>
        /// 解答得分
        /// </summary>
        public string score { get; set; }
        /// <summary>
        /// 是否可以查看，True：可以查看  False：无权限
        /// </summary>
        public bool canviewdetail { get; set; }
        /// <summary>
        /// 解答记录编号
        /// </summary>
        public string id { get; set; }
        public string starttime { get; set; }
        /// <summary>
        /// 解答状态
        /// </summary>
        public string answerstatus { get; set; }
        /// <summary>
        /// 批阅状态
        /// </summary>
        public string status { get; set; }
    }



}
