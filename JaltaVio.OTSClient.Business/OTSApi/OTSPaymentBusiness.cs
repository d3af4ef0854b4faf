/*
 * Fetches a payment QR bill from the payment service and returns it as JSON, with a display-ready
 * method name and a rendered QR image. The raw service JSON is parsed into the same result type.
 * When the status is SUCCEED and the bill succeeded, the method codes are mapped to Chinese names
 * and QrURL is encoded as an image. When the bill itself failed, its errorMsg is copied into
 * error.
 */
using JaltaVio.OTSClient.AppData;
using JaltaVio.OTSClient.Facade.OTSService;
using JaltaVio.OTSClient.Model.Api.OTSService;
using JaltaVio.OTSClient.Model.Api.OTSService.BaseModel;
using JaltaVio.OTSClient.Model.Api.OTSService.Payment;
using JaltaVio.OTSClient.Utils;
using JaltaVio.OTSClient.Utils.Extend;
using JaltaVio.OTSClient.Utils.Json;
using System;

namespace JaltaVio.OTSClient.Business.OTSApi
{
    public class OTSPaymentBusiness
    {
        /// <summary>
        /// 获取支付二维码
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static string GetPaymentQr(ParamsQrPaymentBill param)
        {
            // This preset failure is returned unchanged when the service gives null or empty text
            // or when an exception occurs before parsing.
            OTSResultData<ResultQrPaymentBill> result = new OTSResultData<ResultQrPaymentBill>
            {
                data = new ResultQrPaymentBill(),
                error = "获取支付码失败",
                status = (int)ResultState.FAIL
            };
            try
            {
                string jsonData = OTSPayment.GetPaymentQr(param);
                if (!jsonData.IsNullOrEmpty())
                {
                    // Parsing replaces the preset entirely, so from here on the service's own
                    // status, data and error shape the result.
                    result = jsonData.ToObject<OTSResultData<ResultQrPaymentBill>>();
                    if (result.status == (int)ResultState.SUCCEED && result.data != null)
                    {

                        if (result.data.succeeded)
                        {
                            // Method codes other than zhifubao and weixin pass through unchanged.
                            if (result.data.paymentMethod == "zhifubao")
                            {
                                result.data.paymentMethod ="支付宝";
                            }
                            else if (result.data.paymentMethod == "weixin")
                            {
                                result.data.paymentMethod="微信";
                            }
                            result.data.QrImage = QRHelper.encoding(result.data.QrURL);
                        }
                        else
                        {
                            result.error = result.data.errorMsg;
                        }
                    }
                    else
                    {
                        // Replaces any error text from the service with a generic retry message
                        // whenever the status is not SUCCEED or data is missing.
                        result.error = "生成支付码错误请重试";
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception raised after parsing returns the parsed result as updated so far,
                // not the preset failure.
                LogHelper.WriteErrorLog("GetPaymentQr", 8, ex);
            }
            return result.ToJson();
        }


    }
}
