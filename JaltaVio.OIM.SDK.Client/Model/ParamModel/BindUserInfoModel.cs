/*
 * Request body for BindUserInfo: user name and real name.
 */
namespace JaltaVio.OIM.SDK.Client.Model.ParamModel
{
    public class BindUserInfoModel
    {
        public string userName { get; set; }
        public string realName { get; set; }
    }
}
