namespace JaltaVio.OTSClient.Model.Api.ManageService.BaseModel
{
    /// <summary>
    /// 单点登录心跳、登录信息上传的返回值（3 = 账号已在其他设备登录）
    /// </summary>
    public enum EnumSingleLogin
    {
        其他人 = 3
    }
}
