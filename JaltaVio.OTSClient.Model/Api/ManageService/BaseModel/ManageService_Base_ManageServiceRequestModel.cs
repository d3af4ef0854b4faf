using System;

namespace JaltaVio.OTSClient.Model.Api.ManageService.BaseModel
{
    public class ManageRequestData<T> : ModelBase
    {
        /// <summary>
        /// 学校代码
        /// </summary>
        public string SchoolCode { get; set; }
        /// <summary>
        /// 随机令牌（用于确认唯一性）
        /// </summary>
        public string Token { get { return Guid.NewGuid().ToString();} }
        /// <summary>
        /// 机器码
        /// </summary>
        public string Finger { get; set; }
        /// <summary>
        /// 请求服务的时间
        /// </summary>
        public string Time { get { return DateTime.Now.ToString(); } }
        /// <summary>
        /// 传入的参数
        /// </summary>
        public T ParamData { set; get; }
    }
}
