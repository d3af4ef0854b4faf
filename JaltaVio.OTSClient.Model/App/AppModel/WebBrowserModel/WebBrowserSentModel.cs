using System;

namespace JaltaVio.OTSClient.Model.App.AppModel.WebBrowserModel
{
    /// <summary>
    /// 与Web交互所用到的类
    /// </summary>
    [Serializable]
    public class WebBrowserSentParamModel
    {
        /// <summary>
        /// 指令码
        /// </summary>
        public string code { get; set; }

        /// <summary>
        /// 发送的参数
        /// </summary>
        public object param { get; set; }

        /// <summary>
        /// 返回的参数
        /// </summary>
        public object data { get; set; }

        /// <summary>
        /// 返回函数
        /// </summary>
        public string callBack { get; set; }
    }
}
