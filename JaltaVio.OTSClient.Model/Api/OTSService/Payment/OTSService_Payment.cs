using System.Collections.Generic;

namespace JaltaVio.OTSClient.Model.Api.OTSService.Payment
{
    public class ParamsPaymentOrder
    {
        public string payCenterOrderNo { set; get; }
    }

    public class ResultPaymentOrder
    {
        /// <summary>
        /// 请求响应，true -- 成功， false -- 失败
        /// </summary>
        public bool succeeded { set; get; }
        /// <summary>
        /// 支付方式
        /// </summary>
        public string payType { set; get; }
        /// <summary>
        /// 返回消息
        /// </summary>
        public string message { set; get; }
    }

    public class ParamsIsExistPaymentTestActivity
    {
        public string arrangementId { set; get; }
        public string userId { get; set; }
    }

    public class ResultIsExistPaymentTestActivity
    {
        /// <summary>
        /// 请求响应，true -- 成功， false -- 失败
        /// </summary>
        public bool succeeded { get; set; }
    }

    public class ParamsQrPaymentBill
    {
        public string arrangementIds { set; get; }
    }

    public class ResultQrPaymentBill
    {
        /// <summary>
        /// 请求响应，true -- 成功， false -- 失败
        /// </summary>
        public bool succeeded { get; set; } = true;

        public string paymentMethod { set; get; }
        public string QrURL { set; get; }
        public string QrImage { set; get; }
        public string payCenterOrderNo { set; get; }
        public string fee { set; get; }
        public string errorMsg { get; set; }
    }

    public class ParamsQueryStudentPaymentBillByConditions
    {
        /// <summary>
        /// 每页xx行，默认值：999
        /// </summary>
        public int pageSize { set; get; } = 999;
        /// <summary>
        /// 查看第xx页，默认值：1
        /// </summary>
        public int pageNo { set; get; } = 1;
        public string arrangementIds { set; get; }
        public string fulltext { set; get; }
        public string startTime { set; get; }
        public string endTime { set; get; }
        public string userType { set; get; }
    }

    public class ResultQueryStudentPaymentBillByConditions
    {
        /// <summary>
        /// 总行数
        /// </summary>
        public int total { set; get; }
        public List<PaymentsItem> payments { set; get; }
    }

    public class PaymentsItem
    {
        /// <summary>
        /// 安排ID
        /// </summary>
        public string arrangementId { set; get; }
        /// <summary>
        /// 真实姓名
        /// </summary>
        public string realName { set; get; }
        /// <summary>
        /// 支付方式
        /// </summary>
        public string payType { set; get; }
        /// <summary>
        /// 账单金额
        /// </summary>
        public double money { set; get; }
        /// <summary>
        /// 活动名称
        /// </summary>
        public string arrangementName { set; get; }
        /// <summary>
        /// 用户
        /// </summary>
        public string userName { set; get; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public string createDate { set; get; }
    }

    public class ParamsQueryStudentPaymentTestActivityByConditions
    {
        public string answerWay { set; get; } = "1";//必填项(1是指带支付的活动)
        public string arrangementIds { set; get; }//安排ID链表
        public string canSearch { set; get; }//查询范围
        public string fulltext { set; get; }//模糊查询
        public string coursecode { set; get; }//科目代码
        public string categoryId { set; get; }//考场ID
        public string activityTypeId { set; get; }//用于指定活动类型
        /// <summary>
        /// 每页xx行，默认值：999
        /// </summary>
        public int pageSize { set; get; } = 999;
        /// <summary>
        /// 查看第xx页，默认值：1
        /// </summary>
        public int pageNo { set; get; } = 1;
    }

    public class ResultQueryStudentPaymentTestActivityByConditions
    {
        /// <summary>
        /// 安排中的考试总数
        /// </summary>
        public int total { set; get; }
        /// <summary>
        /// 安排链表
        /// </summary>
        public List<ArrangementsItem> arrangements { set; get; }
    }

    public class ArrangementsItem
    {
        /// <summary>
        /// 活动类型ID
        /// </summary>
        public string activityTypeId { set; get; }
        /// <summary>
        /// 活动类型名称
        /// </summary>
        public string activityTypeName { set; get; }
        /// <summary>
        /// 考试时长
        /// </summary>
        public string answerTime { set; get; }
        /// <summary>
        /// 已参加活动人数
        /// </summary>
        public int alreadyexamcnt { set; get; }
        /// <summary>
        /// 考试费用（如果小于等于0，代表免费）
        /// </summary>
        public double fee { set; get; }
        /// <summary>
        /// 安排ID
        /// </summary>
        public string arrangementId { set; get; }
        /// <summary>
        /// 安排名称（考试名称）、目录名称、实训名称
        /// </summary>
        public string arrangementName { set; get; }
        /// <summary>
        /// 考试结束时间
        /// </summary>
        public string endTime { set; get; }
        /// <summary>
        /// 考试开始时间
        /// </summary>
        public string startTime { set; get; }
        /// <summary>
        /// 试卷时长（试卷的标准考试时长）
        /// </summary>
        public int paperTime { set; get; }
    }

    public class ParamsGetPaymentBill
    {
        public List<string> arrangementIds { set; get; }
    }


    public class ResultGetPaymentBill
    {
        public string payCenterGateway { set; get; }
        public string content { set; get; }
        public string cdata { set; get; }
        public string merchantNo { set; get; }
    }
}
