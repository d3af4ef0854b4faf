/*
 * Holds static state for choosing a school and its version: the preferred school, the searchable
 * school list, an index from initial letters to school names, a map from school to pinyin, the
 * selected school and the versions already checked. The collections start empty, and
 * highPrioritySchool starts null.
 */
using JaltaVio.OTSClient.Model.App.AppModel.UnifiedVersion;
using System;
using System.Collections.Generic;

namespace JaltaVio.OTSClient.AppData
{
    public class UnifiedVersionAppData
    {
        /// <summary>
        /// 选择学校版本
        /// </summary>
        public static SelectSchoolVersionInfo highPrioritySchool { get; set; }

        /// <summary>
        /// 搜索学校模型
        /// </summary>
        public static List<SelectSchoolModel> unifiedVersionSchoolList { get; set; } = new List<SelectSchoolModel>();

        /// <summary>
        /// 首字母，学校
        /// </summary>
        public static Dictionary<string, List<string>> schoolKeyNameDic { get; set; } = new Dictionary<string, List<string>>();

        /// <summary>
        /// 学校拼音
        /// </summary>
        public static Dictionary<string, string> schoolPinYin { get; set; } = new Dictionary<string, string>();

        /// <summary>
        /// Null until the first text change is recorded; being nullable lets readers tell that case
        /// apart.
        /// </summary>
        public static DateTime? lastTextChangeTime { get; set; }
        /// <summary>
        /// 已选择的学校
        /// </summary>
        public static SelectSchoolModel selectedSchool { get; set; } = new SelectSchoolModel();
        /// <summary>
        /// 已检测过通过版本的
        /// </summary>
        public static List<string> passVersion { get; set; } = new List<string>();
    }
}
