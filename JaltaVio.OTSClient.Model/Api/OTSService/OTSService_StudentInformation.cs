using System;

namespace JaltaVio.OTSClient.Model.Api.OTSService
{
    /// <summary>
    /// Wraps a single student id as a parameter object.
    /// </summary>
    [Serializable]
    public class ParamsStudentId
    {
        // studentId : 参数
        public string studentId { set; get; }
    }

    /// <summary>
    /// sex is an int and reads as 0 when not set. Every other field is a string, including
    /// birthday, so no date parsing happens here.
    /// </summary>
    [Serializable]
    public class ParamsStudentSimpleInformation
    {
        // birthday : 生日
        public string birthday { set; get; }
        // realName : 真实姓名
        public string realName { set; get; }
        // certificateCode : 证件号
        public string certificateCode { set; get; }
        // sex : 性别
        public int sex { set; get; }
        // name : 用户名
        public string name { set; get; }
        // mobile : 移动
        public string mobile { set; get; }
        // id : 用户ID
        public string id { set; get; }
        // email : 电子邮件
        public string email { set; get; }
        // userFaceImageUrl : 用户头像地址
        public string userFaceImageUrl { set; get; }
    }
}
