using System;
using System.Collections.Generic;

namespace JaltaVio.OTSClient.Model.App.AppModel.OIM
{
    /// <summary>
    /// 获取信息列表的参数
    /// </summary>
    public class OimGetMessageListParamModel
    {
        /// <summary>
        /// 信息类型( 5:留言 7:评卷信息 8:通知公告 none:所有类型)
        /// </summary>
        public string messageType { get; set; }

        /// <summary>
        /// 是否只返回未读信息
        /// </summary>
        public bool onlyUnread { get; set; }

        /// <summary>
        /// 分页请求参数
        /// </summary>
        public OimCutPageParamModel cutPageData { get; set; }
    }

    /// <summary>
    /// 分页请求参数
    /// </summary>
    public class OimCutPageParamModel
    {
        /// <summary>
        /// 请求的页码
        /// </summary>
        public int? pageNo { get; set; }

        /// <summary>
        /// 返回的消息数量
        /// </summary>
        public int? pageSize { get; set; }

        /// <summary>
        /// sidx and sord are strings with no default. pageNo and pageSize are int?, so null means
        /// the value was not given, which is different from 0.
        /// </summary>
        public string sidx { get; set; }

        public string sord { get; set; }

        /// <summary>
        /// 记录总数
        /// </summary>
        public int? rowCount { get; set; }

        /// <summary>
        /// 总页数
        /// </summary>
        public int? pageCount { get; set; }
        /// <summary>
        /// 错误消息
        /// </summary>
        public string ErrMSG { get; set; }
        /// <summary>
        /// 请求的url
        /// </summary>
        public string PageUrl { get; set; }
    }

    /// <summary>
    /// 消息列表模型
    /// </summary>
    public class OimMessageListModel
    {
        /// <summary>
        /// 分页请求参数
        /// </summary>
        public OimCutPageParamModel cutPageData { get; set; }

        /// <summary>
        /// 消息列表
        /// </summary>
        public List<OutMessageData> messageList { get; set; } = new List<OutMessageData>();
    }

    /// <summary>
    /// 相应消息数据模型
    /// </summary>
    public class OutMessageData
    {
        /// <summary>
        /// 过滤关键词
        /// </summary>
        public string filterKey { get; set; }
        /// <summary>
        /// 消息体
        /// </summary>
        public string messageBody { get; set; }
        /// <summary>
        /// 消息ID
        /// </summary>
        public Guid messageId { get; set; }
        /// <summary>
        /// 租户
        /// </summary>
        public string tenant { get; set; }
        /// <summary>
        /// 消息类型
        /// </summary>
        public string messageType { get; set; }
        /// <summary>
        /// 消息内容类型
        /// </summary>
        public string messageBodyType { get; set; }
        /// <summary>
        /// 发送人
        /// </summary>
        public string sentUserName { get; set; }
        /// <summary>
        /// 需要回复
        /// </summary>
        public bool needReceipt { get; set; }
        /// <summary>
        /// 是否阅读
        /// </summary>
        public bool isRead { get; set; }
        /// <summary>
        /// 信息时间
        /// </summary>
        public DateTime messageTime { get; set; }
    }

    /// <summary>
    /// 标记已阅读
    /// </summary>
    public class OimReadMessageParamModel
    {
        /// <summary>
        /// 消息ID
        /// </summary>
        public Guid messageId { get; set; }
    }

    /// <summary>
    /// 系统指令模型
    /// </summary>
    public class OimSystemCommandModel
    {
        /// <summary>
        /// 指令
        /// </summary>
        public string command { get; set; }

        /// <summary>
        /// 考生ID
        /// </summary>
        public string answerPaperId { get; set; }

        /// <summary>
        /// 考生UserName
        /// </summary>
        public string userName { get; set; }

        /// <summary>
        /// 备注信息
        /// </summary>
        public string content { get; set; }
    }



    /// <summary>
    /// 查询学生安排数据
    /// </summary>
    public class DetailsItem
    {
        /// <summary>
        /// Every member, including score and the times, is a string. They compare and sort as text,
        /// so parse them before doing arithmetic or ordering by value.
        /// </summary>
        public string submittime { get; set; }
        public string score { get; set; }
        public string canviewdetail { get; set; }
        public string id { get; set; }
        public string starttime { get; set; }
        public string answerstatus { get; set; }
        public string status { get; set; }
    }


    /// <summary>
    /// Most members are strings, but paperTime and status are ints. details has no initializer, so
    /// it is null when absent rather than empty.
    /// </summary>
    public class ActivityArrangementsItem
    {
        public string submittime { get; set; }
        public string showStart { get; set; }
        public string throughAchievement { get; set; }
        public string coursename { get; set; }
        public string currentcnt { get; set; }
        public string cnt { get; set; }
        public string testactivityarrangementname { get; set; }
        public string endtime { get; set; }
        public string starttime { get; set; }
        public string answeragainflag { get; set; }
        public string answertime { get; set; }
        public List<DetailsItem> details { get; set; }
        public string needcnt { get; set; }
        public string alreandycnt { get; set; }
        public string testactivityarrangementid { get; set; }
        public string alreadyexamcnt { get; set; }
        public string finalscore { get; set; }
        /// <summary>
        /// This is an int and defaults to 0 when missing.
        /// </summary>
        public int paperTime { get; set; }
        public string achievementtype { get; set; }
        public string paperid { get; set; }
        /// <summary>
        /// This is an int here, while DetailsItem.status is a string.
        /// </summary>
        public int status { get; set; }
    }

    /// <summary>
    /// ActivityArrangements has no initializer, so a result without it leaves null, not an empty
    /// list. total is an int, while nofinishcnt is a string.
    /// </summary>
    public class QueryStudentArrangementListByTypeIdAndCoursecodeModel
    {
        public int total { get; set; }
        public string activitytypeid { get; set; }
        public List<ActivityArrangementsItem> ActivityArrangements { get; set; }
        public string activitytypename { get; set; }
        public string nofinishcnt { get; set; }
    }
}
