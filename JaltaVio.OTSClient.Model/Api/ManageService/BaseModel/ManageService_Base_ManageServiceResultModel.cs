using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace JaltaVio.OTSClient.Model.Api.ManageService.BaseModel
{
    public class ManageResultDataStrAndNet
    {
        /// <summary>
        /// 返回的json字符串
        /// </summary>
        public string ReDataStr { set; get; }
        /// <summary>
        /// 网络是否通畅
        /// </summary>
        public bool NetIsOk { set; get; }
    }



    [DataContract]
    public class ManageResultData<T> : ModelBase
    {
        /// <summary>
        /// 结果码
        /// </summary>
        [DataMember(Name = "State")]
        public int State { set; get; }
        /// <summary>
        /// 返回数据
        /// </summary>
        [DataMember(Name = "ReData")]
        public T ReData { set; get; }
        /// <summary>
        /// 返回的消息
        /// </summary>
        [DataMember(Name = "ReMsg")]
        public string ReMsg { set; get; }
        /// <summary>
        /// 返回数据列表
        /// </summary>
        [DataMember(Name = "ReDataList")]
        public List<ManageResultDataForList<T>> ReDataList { set; get; }
        /// <summary>
        /// 处理时间
        /// </summary>
        public DateTime ReTime
        {
            get { return DateTime.Now; }
        }
        /// <summary>
        /// 是否提交各个节点
        /// </summary>
        public bool isPostAllHost { get; set; }
        /// <summary>
        /// 网络是否通畅
        /// </summary>
        public bool netIsok { get; set; }
    }

    public class ManageResultDataForList<T> : ModelBase
    {
        /// <summary>
        /// 结果码
        /// </summary>
        [DataMember(Name = "State")]
        public int State { set; get; }
        /// <summary>
        /// 返回数据
        /// </summary>
        [DataMember(Name = "ReData")]
        public T ReData { set; get; }
        /// <summary>
        /// 返回的消息
        /// </summary>
        [DataMember(Name = "ReMsg")]
        public string ReMsg { set; get; }
        /// <summary>
        /// 处理时间
        /// </summary>
        public DateTime ReTime
        {
            get { return DateTime.Now; }
        }
    }
}
