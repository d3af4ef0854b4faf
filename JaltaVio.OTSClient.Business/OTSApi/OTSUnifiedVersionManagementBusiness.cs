using JaltaVio.OTSClient.AppData;
using JaltaVio.OTSClient.Facade.OTSClientManageService;
using JaltaVio.OTSClient.Model.App.AppModel.UnifiedVersion;
using JaltaVio.OTSClient.Utils;
using System.IO;

namespace JaltaVio.OTSClient.Business.OTSApi
{
    /// <summary>
    /// 统一版本：学校列表来自管理服务，所选学校与跳过的版本保存在本地
    /// </summary>
    public static class OTSUnifiedVersionManagementBusiness
    {
        static readonly string selectSchoolVersionPath = Path.Combine(AppHelper.AppUserDir, "OTSClientData", "SelectSchoolVersion.ots");

        /// <summary>
        /// 读取保存的选校信息和统一版本的学校列表
        /// </summary>
        public static void LoadAppDataSelectSchoolVersion()
        {
            UnifiedVersionAppData.highPrioritySchool = FileHelper.LoadLoaclFile<SelectSchoolVersionInfo>(selectSchoolVersionPath, "SelectSchoolVersion");
            UnifiedVersionAppData.passVersion = UnifiedVersionAppData.highPrioritySchool?.passVersion ?? UnifiedVersionAppData.passVersion;
            var result = OTSGetConfigData.GetUnifiedVersionDataList();
            if (result.State == 1 && result.ReData != null)
            {
                UnifiedVersionAppData.unifiedVersionSchoolList = result.ReData.schoolList;
                UnifiedVersionAppData.schoolKeyNameDic = result.ReData.keywordDic;
                UnifiedVersionAppData.schoolPinYin = result.ReData.schoolPinYin;
            }
        }

        /// <summary>
        /// 保存选校信息（所选学校与跳过的版本）
        /// </summary>
        public static void SaveAppDataSelectSchoolVersion()
        {
            var info = UnifiedVersionAppData.highPrioritySchool ?? new SelectSchoolVersionInfo();
            info.passVersion = UnifiedVersionAppData.passVersion;
            FileHelper.SaveLoaclFile(selectSchoolVersionPath, info, "SelectSchoolVersion");
        }

        /// <summary>
        /// 跳过此版本
        /// </summary>
        public static void SetPassVersion(string version)
        {
            if (!UnifiedVersionAppData.passVersion.Contains(version))
                UnifiedVersionAppData.passVersion.Add(version);
            SaveAppDataSelectSchoolVersion();
        }
    }
}
