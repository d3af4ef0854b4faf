namespace JaltaVio.OTSClient.Model.Api.OTSService
{
    /// <summary>
    /// OEE第三方登录模型类
    /// </summary>
    class OeeModel
    {
    }

    /// <summary>
    /// OEE二维码生成参数模型
    /// </summary>
    public class OeeQrParamModel
    {
        /// <summary>
        /// 房间编号
        /// </summary>
        public string roomeNo { get; set; }

        /// <summary>
        /// None of these has a default, so any left unset is null. The room number above is named
        /// roomeNo, while OeeCheckStateParamModel names it roomNo.
        /// </summary>
        public string sourceId { get; set; }

        public string userSig { get; set; }

        public string userName { get; set; }
    }

    /// <summary>
    /// 二维码数据模型
    /// </summary>
    public class OeeQrBodyModel
    {
        /// <summary>
        /// 二维码图像BASE64编码
        /// </summary>
        public string QrImage { get; set; }

        /// <summary>
        /// 二维码url
        /// </summary>
        public string QrURL { get; set; }
    }

    /// <summary>
    /// 请求大屏状态
    /// </summary>
    public class OeeCheckStateParamModel
    {
        /// <summary>
        /// 房间编号
        /// </summary>
        public string roomNo { get; set; }
    }

    /// <summary>
    /// 检查大屏状态结果
    /// </summary>
    public class OeeCheckStateResultModel
    {
        /// <summary>
        /// 大屏新是否登录
        /// </summary>
        public bool succeeded { get; set; }
    }
}
