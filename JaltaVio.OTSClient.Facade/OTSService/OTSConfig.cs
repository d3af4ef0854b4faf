/*
 * Wraps two OTS POST calls. The activity-type query adds the session's arrangement ids to the
 * caller's parameters and falls back to a fixed query when that fails.
 */
using JaltaVio.OTSClient.AppData;
using static JaltaVio.OTSClient.AppData.ApiMap;
using JaltaVio.OTSClient.Model.Api.OTSService;
using JaltaVio.OTSClient.Utils.Extend;
using System.Linq;

namespace JaltaVio.OTSClient.Facade.OTSService
{
    public class OTSConfig : OTSFacadeBase
    {
        public static string UserFPSettings()
        {
            return PostOTSApiResultData<ParamsUserFPSettings>("UserFPSettings", null, "");
        }

        public static string QueryActivityTypeListByStudentIdAndCourseCode(ParamsQueryActivityTypeListByStudentIdAndCourseCode param)
        {

            try
            {
                // When the session holds the list, its ids are joined with commas, so ids 11 and
                // 12 become "11,12". Without the list, the caller's param is sent as given.
                if (SessionData.Get<System.Collections.Generic.List<arrangementIdItme>>("arrangementIds") != null)
                {
                    param.arrangementIds = string.Join(",", SessionData.Get<System.Collections.Generic.List<arrangementIdItme>>("arrangementIds").Select(p => p.arrangementId));
                }
            }
            catch
            {

                // Any failure here, including a null param while the list exists, discards param,
                // so the request below sends only "?answerWay=1".
                param = null;
            }

            string result = "{}";

            if (param == null)
            {
                result = PostOTSApiResultData<ParamsQueryActivityTypeListByStudentIdAndCourseCode>("QueryActivityTypeListByStudentIdAndCourseCode", null, "?answerWay=1");
            }
            else
            {
                result = PostOTSApiResultData<ParamsQueryActivityTypeListByStudentIdAndCourseCode>("QueryActivityTypeListByStudentIdAndCourseCode", null, param.ToUriParam(""));
            }

            return result;
        }
    }
}
