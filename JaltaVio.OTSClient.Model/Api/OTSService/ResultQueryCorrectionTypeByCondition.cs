/*
 * Defines an empty request for correction types and a result holding a count and a list of types,
 * each with id, name, remark, int status and creation and modification stamps.
 */
using System.Collections.Generic;

namespace JaltaVio.OTSClient.Model.Api.OTSService
{
    /// <summary>
    /// Declares no members, so an instance serializes to an empty JSON object.
    /// </summary>
    public class ParamsQueryCorrectionTypeByCondition
    {
    }
    public class ResultQueryCorrectionTypeByCondition
    {
        public int total { get; set; }
        /// <summary>
        /// 类型
        /// </summary>
        public List<ResultQueryCorrectionTypeByCondition_type> types { get; set; }
    }
    public class ResultQueryCorrectionTypeByCondition_type
    {
        public string modifydate { get; set; }
        public string modifyid { get; set; }
        public string createid { get; set; }
        /// <summary>
        /// 类型名
        /// </summary>
        public string name { get; set; }
        public string createdate { get; set; }
        public string remark { get; set; }
        /// <summary>
        /// 类型标识
        /// </summary>
        public string id { get; set; }
        public int status { get; set; }
    }
}
