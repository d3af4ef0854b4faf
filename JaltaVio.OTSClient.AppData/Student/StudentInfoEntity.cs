/*
 * Stores student info as a JSON string that starts as the serialized form of an empty result
 * object, so readers must deserialize it.
 */
using JaltaVio.OTSClient.Model.Api.OTSService;
using JaltaVio.OTSClient.Model.Api.OTSService.BaseModel;
using JaltaVio.OTSClient.Utils.Json;

namespace JaltaVio.OTSClient.AppData
{
    public class StudentInfoEntity
    {
        /// <summary>
        /// 学生简单信息
        /// </summary>
        public static string studentSimpleInfo { get; set; } = Json.ToJson(new OTSResultData<ParamsStudentSimpleInformation>());
    }
}
