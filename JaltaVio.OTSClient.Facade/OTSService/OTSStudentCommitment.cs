/*
 * Wraps three operations on the electronic signature of the candidate commitment letter: getting a
 * QR code for signing, saving the signature, and checking whether one exists. Each posts its
 * parameter object, converted by ToUriParam, under the method's own name and returns the response
 * text.
 */
using JaltaVio.OTSClient.Model.Api.OTSService;
using JaltaVio.OTSClient.Utils.Extend;

namespace JaltaVio.OTSClient.Facade.OTSService
{
    public class OTSStudentCommitment : OTSFacadeBase
    {
        #region 获取考生承诺书电子签名二维码
        /// <summary>
        /// 获取考生承诺书电子签名二维码
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static string GetStudentCommitmentSignatureQRCode(ParamsGetStudentCommitmentSignatureQRCode param)
        {
            // The type argument here is string rather than the parameter type, and the two calls
            // below follow the same pattern.
            var reponseData = PostOTSApiResultData<string>("GetStudentCommitmentSignatureQRCode", null, param.ToUriParam());
            return reponseData;
        }
        #endregion

        #region 保存考生承诺书考生电子签名
        /// <summary>
        /// 保存考生承诺书考生电子签名
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static string SaveStudentCommitmentSignature(ParamsSaveStudentCommitmentSignature param)
        {
            var reponseData = PostOTSApiResultData<string>("SaveStudentCommitmentSignature", null, param.ToUriParam());
            return reponseData;
        }
        #endregion

        #region 检验考生承诺书电子签名是否存在
        /// <summary>
        /// 检验考生承诺书电子签名是否存在
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static string CheckStudentCommitmentSignature(ParamsCheckStudentCommitmentSignature param)
        {
            var reponseData = PostOTSApiResultData<string>("CheckStudentCommitmentSignature", null, param.ToUriParam());
            return reponseData;
        }
        #endregion

    }
}
