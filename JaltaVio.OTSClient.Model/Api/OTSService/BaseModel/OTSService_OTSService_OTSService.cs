/*
 * Generic envelopes for service calls, where each result carries a status code, error text and a
 * payload typed by R.
 */
using System;

namespace JaltaVio.OTSClient.Model.Api.OTSService.BaseModel
{
    public class OTSRequestData<P>
    {
    }

    [Serializable]
    public class OTSResultData<R>
    {
        /// <summary>
        /// 服务返回状态码
        /// </summary>
        public int status { set; get; }

        /// <summary>
        /// 服务返回描述
        /// </summary>
        public string error { set; get; }

        /// <summary>
        /// 接口实际返回数据结构
        /// </summary>
        public R data { set; get; }
    }

    [Serializable]
    public class OTSResultBaseResultData
    {
        /// <summary>
        /// Payload for calls whose reply is one string value.
        /// </summary>
        public string result { set; get; }
    }

}
