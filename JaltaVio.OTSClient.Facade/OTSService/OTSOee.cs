/*
 * Exposes one call that asks the remote service for a user's OEE certification status through the
 * OeeCheckUserStatus operation and returns the response text.
 */
using JaltaVio.OTSClient.Utils.Extend;
using static JaltaVio.OTSClient.Utils.LogHelper;
using JaltaVio.OTSClient.Model.Api.OTSService;

namespace JaltaVio.OTSClient.Facade.OTSService
{
    public class OTSOee : OTSFacadeBase
    {
        #region  获取OEE认证状态

        /// <summary>
        /// 获取OEE认证状态
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static string GetOeeNowState(OeeCheckStateParamModel param)
        {
            // The type argument here is the result model rather than the parameter type.
            var reponseData = PostOTSApiResultData<OeeCheckStateResultModel>("OeeCheckUserStatus", null, param.ToUriParam());
            return reponseData;
        }
        #endregion
    }
}
