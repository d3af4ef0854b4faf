/*
 * Static wrappers for the payment operations of the remote service. They fetch a payment bill, a
 * payment QR code and a payment result, query exam and resit arrangements and bills paid through
 * the payment platform by candidate name and ID number, and check whether such arrangements exist.
 * Each method posts its parameter object, converted by ToUriParam, under an operation name
 * identical to its own name. Each returns the response text unchanged and keeps no local state.
 */
using JaltaVio.OTSClient.Model.Api.OTSService.Payment;
using JaltaVio.OTSClient.Utils.Extend;

namespace JaltaVio.OTSClient.Facade.OTSService
{
    public class OTSPayment : OTSFacadeBase
    {
        #region 获取缴费码
        /// <summary>
        /// 获取缴费码
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static string GetPaymentBill(ParamsGetPaymentBill param)
        {
            // The parameter object is sent as given; nothing in this class checks its fields
            // before posting.
            var reponseData = PostOTSApiResultData<ParamsGetPaymentBill>("GetPaymentBill", null, param.ToUriParam());
            return reponseData;
        }
        #endregion

        #region 获取支付二维码
        /// <summary>
        /// 获取支付二维码
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static string GetPaymentQr(ParamsQrPaymentBill param)
        {
            var reponseData = PostOTSApiResultData<ParamsQrPaymentBill>("GetPaymentQr", null, param.ToUriParam());
            return reponseData;
        }
        #endregion
        #region 缴费结果查询
        /// <summary>
        /// 缴费结果查询
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static string GetPaymentResult(ParamsPaymentOrder param)
        {
            // Each call makes a single request, so waiting for a payment to complete means calling
            // this repeatedly.
            var reponseData = PostOTSApiResultData<ParamsPaymentOrder>("GetPaymentResult", null, param.ToUriParam());
            return reponseData;
        }
        #endregion
        #region 根据学员姓名及证件号按条件查询支付平台缴费的考试/补考安排列表

        /// <summary>
        /// 根据学员姓名及证件号按条件查询支付平台缴费的考试/补考安排列表
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static string QueryStudentPaymentTestActivityByConditions(ParamsQueryStudentPaymentTestActivityByConditions param)
        {
            var reponseData = PostOTSApiResultData<ParamsQueryStudentPaymentTestActivityByConditions>("QueryStudentPaymentTestActivityByConditions", null, param.ToUriParam());
            return reponseData;
        }
        #endregion

        #region 根据学员姓名及证件号按条件查询支付账单列表

        /// <summary>
        /// 根据学员姓名及证件号按条件查询支付账单列表
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static string QueryStudentPaymentBillByConditions(ParamsQueryStudentPaymentBillByConditions param)
        {
            var reponseData = PostOTSApiResultData<ParamsQueryStudentPaymentBillByConditions>("QueryStudentPaymentBillByConditions", null, param.ToUriParam());
            return reponseData;
        }
        #endregion

        #region 判定考试安排和补考安排是否存在

        /// <summary>
        /// 判定考试安排和补考安排是否存在
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static string IsExistPaymentTestActivity(ParamsIsExistPaymentTestActivity param)
        {
            // Whether the arrangement exists is carried inside the returned text; this method does
            // not interpret it.
            var reponseData = PostOTSApiResultData<ParamsIsExistPaymentTestActivity>("IsExistPaymentTestActivity", null, param.ToUriParam());
            return reponseData;
        }
        #endregion
    }
}
