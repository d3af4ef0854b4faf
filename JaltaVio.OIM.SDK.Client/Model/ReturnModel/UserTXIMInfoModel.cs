/*
 * TXIM credentials from RegisterTXIM, copied into the operator record sent to the helper.
 */
using System;

namespace JaltaVio.OIM.SDK.Client.Model.ReturnModel
{
    public class UserTXIMInfoModel
    {
        public System.Int64 sdkAppId { get; set; }

        public string groupId { get; set; }

        public string tenant { get; set; }
        public string userSign { get; set; }
    }
}
