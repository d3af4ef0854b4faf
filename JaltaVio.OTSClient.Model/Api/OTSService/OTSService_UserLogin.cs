using System;
using System.Collections.Generic;

namespace JaltaVio.OTSClient.Model.Api.OTSService
{
    /// <summary>
    /// roleType has no initialiser, so an unset value is 0, which is none of the listed roles 1 to
    /// 5 or -1.
    /// </summary>
    [Serializable]
    public class ParamsOTSUserLogin
    {
        /// <summary>
        /// This is an int flag and reads as 0 when not set.
        /// </summary>
        public int needCheckCode { set; get; }
        // name : 用户名
        public string name { set; get; }
        // pass : 密码
        public string pass { set; get; }
        // roleType : 角色类型：1考生，2模拟考生，3教师，4管理员，5演示,-1匿名
        public int roleType { set; get; }
        // tenant : 租户
        public string tenant { set; get; }

        // checkCode : 验证码 可选
        public string checkCode { set; get; } = "";
        // method : 登录方式 可选
        public string method { set; get; } = "";
        /// <summary>
        /// Like checkCode and method, this starts as an empty string, so it is not null unless null
        /// is assigned.
        /// </summary>
        public string accountType { set; get; } = "";
    }

    /// <summary>
    /// failtimes and testCount are strings, not numbers; succeeded is false when not set.
    /// </summary>
    [Serializable]
    public class ResultOTSUserLogin
    {
        public string clientLoginArrangementId { set; get; } = "";
        /// <summary>
        /// Starts as an empty list, so a reply without arrangements gives zero items rather than
        /// null.
        /// </summary>
        public List<arrangementIdItme> arrangementIds { set; get; } = new List<arrangementIdItme>();

        // reason : 原因
        public string reason { set; get; }
        // role : 角色
        public string role { set; get; }
        // name : 用户名
        public string name { set; get; }
        // id : 用户id
        public string id { set; get; }
        // failtimes : 失败次数
        public string failtimes { set; get; }
        // response : 成功|失败
        public bool succeeded { set; get; }
        // realName : 真实姓名
        public string realName { set; get; }
        // userFaceImageUrl : 用户头像地址
        public string userFaceImageUrl { set; get; }
        // certificateCode : 证件号
        public string certificateCode { set; get; }
        // resourcePackageId : 资源包ID
        public string resourcePackageId { set; get; }
        // checkType : 认证方式
        public string checkType { set; get; }
        // testCount : 考试考号
        public string testCount { set; get; }
    }


    [Serializable]
    public class arrangementIdItme
    {
        public string arrangementId { set; get; }

        /// <summary>
        /// This checkType is an int, while ResultOTSUserLogin.checkType is a string.
        /// </summary>
        public int checkType { set; get; }

        public string examOrderCode { set; get; }
    }
}
