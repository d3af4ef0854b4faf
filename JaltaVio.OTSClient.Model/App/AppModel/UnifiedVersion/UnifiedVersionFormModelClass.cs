using System.Collections.Generic;

namespace JaltaVio.OTSClient.Model.App.AppModel.UnifiedVersion
{
    /// <summary>
    /// 统一版本选择学校检测信息
    /// </summary>
    public class SelectSchoolVersionInfo
    {
        /// <summary>
        /// 选择的学校编号
        /// </summary>
        public string selectSchoolCode { get; set; }

        /// <summary>
        /// 选择的学校名称
        /// </summary>
        public string selectSchoolName { get; set; }

        /// <summary>
        /// 得到认可过版本
        /// </summary>
        public List<string> passVersion { get; set; } = new List<string>();
    }

    /// <summary>
    /// 统一版本选择学校模型
    /// </summary>
    public class SelectSchoolModel
    {
        /// <summary>
        /// 学校ID
        /// </summary>
        public int schoolId { get; set; }

        /// <summary>
        /// 学校编号
        /// </summary>
        public string schoolCode { get; set; }

        /// <summary>
        /// 学校名称
        /// </summary>
        public string schoolName { get; set; }

        /// <summary>
        /// 学校LOGO
        /// </summary>
        public string schoolLogo { get; set; }

        /// <summary>
        /// 学校授权信息
        /// </summary>
        public string authorizeInfo { get; set; }

        /// <summary>
        /// 转换为Base64 后的学校LOGO
        /// </summary>
        public string imgBase64 { get; set; }
    }

    /// <summary>
    /// 统一版本学校选择数据模型
    /// </summary>
    public class UnifiedVersionData
    {
        /// <summary>
        /// 学校列表
        /// </summary>
        public List<SelectSchoolModel> schoolList { get; set; } = new List<SelectSchoolModel>();

        /// <summary>
        /// 关键字，提高查询速度
        /// </summary>
        public Dictionary<string, List<string>> keywordDic { get; set; } = new Dictionary<string, List<string>>();

        /// <summary>
        /// 学校拼音和编码
        /// </summary>
        public Dictionary<string, string> schoolPinYin { get; set; } = new Dictionary<string, string>();
    }
}
