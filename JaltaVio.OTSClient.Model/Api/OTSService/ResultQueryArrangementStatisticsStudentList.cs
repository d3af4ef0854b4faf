using System.Collections.Generic;

namespace JaltaVio.OTSClient.Model.Api.OTSService
{
    /// <summary>
    /// Paged student query for one arrangement. Filters are strings except answerStatus, which
    /// reads 0 when unset.
    /// </summary>
    public class ParamsQueryArrangementStatisticsStudentList
    {
        public string arrangementid { get; set; }
        public string student { get; set; }
        /// <summary>
        /// 当前用户编号
        /// </summary>
        public string userId { get; set; }
        public string startTime { get; set; }
        /// <summary>
        /// An int filter here, while the result rows carry answerstatus as text.
        /// </summary>
        public int answerStatus { get; set; }
        public string submitTime { get; set; }
        public string judgedStatus { get; set; }
        /// <summary>
        /// 页大小
        /// </summary>
        public int pageSize { get; set; }
        /// <summary>
        /// 页索引
        /// </summary>
        public int pageNo { get; set; }
    }
    /// <summary>
    /// candelete is a string, not a bool; compare its text rather than casting.
    /// </summary>
    public class ResultQueryArrangementStatisticsStudentList
    {
        /// <summary>
        /// 测试安排编号
        /// </summary>
        public string arrangementid { get; set; }
        public int total { get; set; }
        /// <summary>
        /// 测试安排名称
        /// </summary>
        public string arrangementname { get; set; }
        /// <summary>
        /// 是否可以删除
        /// </summary>
        public string candelete { get; set; }
        public bool viewPhotoRate { get; set; }
        /// <summary>
        /// Null when the payload holds no student rows.
        /// </summary>
        public List<ResultQueryArrangementStatisticsStudentList_students> students { get; set; }
    }
    /// <summary>
    /// One student's row. Scores, counts and times are strings; answertime alone is an int.
    /// </summary>
    public class ResultQueryArrangementStatisticsStudentList_students
    {
        /// <summary>
        /// 交卷时间
        /// </summary>
        public string submittime { get; set; }
        /// <summary>
        /// 开始时间
        /// </summary>
        public string starttime { get; set; }
        /// <summary>
        /// 拍照
        /// </summary>
        public ResultQueryArrangementStatisticsStudentList_students_photos photos { get; set; }
        /// <summary>
        /// 得分最高时的分数
        /// </summary>
        public string lastscore { get; set; }
        /// <summary>
        /// 学员姓名
        /// </summary>
        public string realname { get; set; }
        /// <summary>
        /// 得分
        /// </summary>
        public string score { get; set; }
        /// <summary>
        /// 批阅时间
        /// </summary>
        public string judgetime { get; set; }
        /// <summary>
        /// 得分最高时的答题次数
        /// </summary>
        public string answercount { get; set; }
        /// <summary>
        /// 作答时长
        /// </summary>
        public int answertime { get; set; }
        /// <summary>
        /// 试卷名称
        /// </summary>
        public string papername { get; set; }
        /// <summary>
        /// 作答记录
        /// </summary>
        public List<ResultQueryArrangementStatisticsStudentList_students_details> details { get; set; }
        /// <summary>
        /// 学生考试安排记录编号
        /// </summary>
        public string id { get; set; }
        /// <summary>
        /// 答题状态
        /// 完成、进行中、未答、禁考
        /// </summary>
        public string answerstatus { get; set; }
        public string username { get; set; }
        /// <summary>
        /// 批阅状态
        /// 已批阅、未批阅
        /// </summary>
        public string status { get; set; }
    }
    /// <summary>
    /// One attempt under a student row; same string layout as the row itself, with canviewdetail
    /// the only bool.
    /// </summary>
    public class ResultQueryArrangementStatisticsStudentList_students_details
    {
        /// <summary>
        /// 交卷时间
        /// </summary>
        public string submittime { get; set; }
        /// <summary>
        /// 得分
        /// </summary>
        public string score { get; set; }
        public bool canviewdetail { get; set; }
        /// <summary>
        /// 考试安排记录编号
        /// </summary>
        public string id { get; set; }
        public string starttime { get; set; }
        /// <summary>
        /// 答题状态
        /// 完成、进行中、未答、禁考
        /// </summary>
        public string answerstatus { get; set; }
        /// <summary>
        /// 批阅状态
        /// 已批阅、未批阅
        /// </summary>
        public string status { get; set; }
    }
    /// <summary>
    /// Photo set for one student; begin and end photos are single items, in-process photos a list
    /// that may be null.
    /// </summary>
    public class ResultQueryArrangementStatisticsStudentList_students_photos
    {
        /// <summary>
        /// A plain string, unlike the other photos, which are item objects.
        /// </summary>
        public string basePhoto { get; set; }
        /// <summary>
        /// 结束拍照
        /// </summary>
        public ResultQueryArrangementStatisticsStudentList_students_photos_item endPhoto { get; set; }
        /// <summary>
        /// 开始拍照
        /// </summary>
        public ResultQueryArrangementStatisticsStudentList_students_photos_item beginPhoto { get; set; }
        /// <summary>
        /// 过程拍照
        /// </summary>
        public List<ResultQueryArrangementStatisticsStudentList_students_photos_item> inProcessPhoto { get; set; }
    }
    /// <summary>
    /// One photo entry. rate is a float score; isVerified is an int flag, 0 when absent.
    /// </summary>
    public class ResultQueryArrangementStatisticsStudentList_students_photos_item
    {
        /// <summary>
        /// Date held as text, not DateTime.
        /// </summary>
        public string date { get; set; }
        public float rate { get; set; }
        public int isVerified { get; set; }
        public string photo { get; set; }
    }


}
