namespace JaltaVio.OIM.SDK.Client.Model.ParamModel
{
    /// <summary>
    /// Parameters naming a tenant and a user, both held as strings.
    /// </summary>
    public class RegisterTXIMParamModel
    {
        /// <summary>
        /// 租户编码
        /// </summary>
        public string tenant { get; set; }
        /// <summary>
        /// 用户Id
        /// </summary>
        public string userid { get; set; }
    }
}
