/*
 * Login and logout actions numbered from 0, each with a Description label.
 */
using System.ComponentModel;

namespace JaltaVio.OTSClient.Assist.Business.IMBusiness.TXIM.SDK
{
    public enum TIMLoginType
    {
        [Description("登录")]
        TIM_LOGIN = 0,
        [Description("登出")]
        TIM_LOGOUT
    }
}
