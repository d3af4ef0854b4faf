namespace JaltaVio.OTSClient.Model.Api.OTSService.BaseModel
{
    /// <summary>
    /// OTS 接口返回的 status
    /// </summary>
    public enum ResultState
    {
        FAIL,
        SUCCEED = 1
    }
}

namespace JaltaVio.OTSClient.Model.Api.OTSService.Exam
{
    /// <summary>
    /// 考试接口返回的 status
    /// </summary>
    public enum ApiErrorCode
    {
        Success = 1,
        CheckError
    }
}
