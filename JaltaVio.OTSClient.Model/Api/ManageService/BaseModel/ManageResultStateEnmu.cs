namespace JaltaVio.OTSClient.Model.Api.ManageService.BaseModel
{
    /// <summary>
    /// 管理服务返回的结果状态（State = -1 为请求异常）
    /// </summary>
    public enum ManageResultStateEnmu
    {
        Exception = -1
    }
}
