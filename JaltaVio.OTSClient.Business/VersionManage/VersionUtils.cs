using JaltaVio.OTSClient.AppData;
using JaltaVio.OTSClient.Facade.OTSClientManageService;
using JaltaVio.OTSClient.Model.App.AppModel;

namespace JaltaVio.OTSClient.Business.VersionManage
{
    /// <summary>
    /// 版本信息
    /// </summary>
    public static class VersionUtils
    {
        /// <summary>
        /// 应用标识：配置 AppCode（标记_应用编码，如 N_OTSClient）
        /// </summary>
        public static string GetAppIdentity()
        {
            return $"{AppConfigData.markName}_{AppConfigData.appCode}";
        }

        /// <summary>
        /// 学校的版本信息
        /// </summary>
        public static SchoolVerInfoModel GetSchoolVerInfo(string schoolCode, string appIdentity)
        {
            var info = AppVerManage.GetSchoolVerInfo(schoolCode, appIdentity);
            if (info != null && !string.IsNullOrEmpty(info.version))
            {
                //调用方随后以 AppConfigData.appVersion 显示版本
                AppConfigData.appVersion = info.version;
            }
            return info;
        }
    }
}
