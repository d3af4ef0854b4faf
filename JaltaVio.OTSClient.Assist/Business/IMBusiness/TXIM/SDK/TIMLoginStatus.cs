/*
 * Login states carrying Description labels; numbering starts at 1, so LOGINING is 2 and LOGOUT is
 * 3.
 */
using System.ComponentModel;

namespace JaltaVio.OTSClient.Assist.Business.IMBusiness.TXIM.SDK
{
    public enum TIMLoginStatus
    {
        [Description("已登录")]
        TIM_STATUS_LOGINED = 1,
        [Description("登录中")]
        TIM_STATUS_LOGINING,
        [Description("无登录")]
        TIM_STATUS_LOGOUT
    }
}
