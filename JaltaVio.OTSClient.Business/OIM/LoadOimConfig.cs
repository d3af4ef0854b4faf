using JaltaVio.OIM.SDK.Client.Data;
using JaltaVio.OTSClient.AppData;
using System.Collections.Generic;

namespace JaltaVio.OTSClient.Business.OIM
{
    /// <summary>
    /// OIM 消息服务的配置：是否启用、服务地址来自租户配置（IsUseOim、OimServerHost、OimInterval），租户为学校编码
    /// </summary>
    public static class LoadOimConfig
    {
        /// <summary>
        /// 当前会话已绑定的过滤器
        /// </summary>
        public static List<OimBindFilter> BindFilterList { get; } = new List<OimBindFilter>();

        public static bool isUseOim()
        {
            return SessionConfigInfoData.Get<bool>("IsUseOim", false);
        }

        public static void initOim()
        {
            OimClientConfig.Tenant = AppConfigData.schoolCode ?? "";
            OimClientConfig.ServerHost = SessionConfigInfoData.Get<string>("OimServerHost", "").TrimEnd('/');
            OimClientConfig.Interval = SessionConfigInfoData.Get<int>("OimInterval", 2000);
        }
    }

    public class OimBindFilter
    {
        public OimFilterType FilterType { get; set; }

        public string FilterName { get; set; }
    }
}
