/*
 * Wraps two interactive video and audio operations of the remote service, posting the parameter
 * object converted by ToUriParam and returning the response text.
 */
using JaltaVio.OTSClient.Model.Api.OTSService;
using JaltaVio.OTSClient.Utils.Extend;

namespace JaltaVio.OTSClient.Facade.OTSService
{
    public class OTSSaveSrContent : OTSFacadeBase
    {
        /// <summary>
        /// 提交活动的互动视频内容（记录播放情况并判定是否达到活动要求）
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static string GetSaveSrContent(OTSSaveSrContentParamModel param)
        {
            // The method name starts with Get, but the operation posted is SaveSrContent.
            var reponseData = PostOTSApiResultData<OTSSaveSrContentParamModel>("SaveSrContent", null, param.ToUriParam());
            return reponseData;
        }

        /// <summary>
        /// 验证音视频播放次数
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static string GetStudentVideoAndAudioPlaybackTimes(OTSValidateVideoAndAudioTimesParamModel param)
        {           
            // Posts the ValidateVideoAndAudioTimes operation, whose name differs from the
            // method's.
            var reponseData = PostOTSApiResultData<OTSValidateVideoAndAudioTimesParamModel>("ValidateVideoAndAudioTimes", null, param.ToUriParam());
            return reponseData;
        }

    }
}
