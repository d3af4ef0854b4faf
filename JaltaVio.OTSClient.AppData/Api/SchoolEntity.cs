/*
 * Holds one static result wrapper for school info, created empty when the type initializes.
 */
using JaltaVio.OTSClient.Model.Api.OTSService.BaseModel;
using JaltaVio.OTSClient.Model.App.AppModel;

namespace JaltaVio.OTSClient.AppData
{
    public class SchoolEntity
    {
        /// <summary>
        /// 学校实体
        /// </summary>
        public static OTSResultData<SchoolInfo> schoolInfo { get; set; } = new OTSResultData<SchoolInfo>();
    }
}
