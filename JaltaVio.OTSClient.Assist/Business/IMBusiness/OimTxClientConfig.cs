/*
 * Process-wide static settings and state for the IM bridge: tenant, current IM user, polling
 * values and the flag telling whether IM is in use. Setting IsUseTx also republishes TimReturnData
 * as JSON in the OTS_TxImReturnModel shared file, so another process can read the flag.
 */
using System;
using JaltaVio.OTSClient.Assist.Business.IMBusiness.TXIM.Model;
using JaltaVio.OTSClient.Utils.Json;
using JaltaVio.OTSClient.Utils.Extend;
using JaltaVio.OTSClient.Utils;

namespace JaltaVio.OTSClient.Assist.Business.IMBusiness
{
    public class OimTxClientConfig
    {

        private static string _tenant;
        private static bool _IsUseTx;

        public static string Tenant
        {
            get { return _tenant; }
            set
            {
                // Normalises to upper case without spaces, e.g. "ab c" becomes "ABC"; a null value
                // throws here.
                _tenant = value.ToUpper().Replace(" ", "");
            }
        }



        public static bool IsUseTx
        {
            get
            {
                return _IsUseTx;
            }
            set
            {
                _IsUseTx = value;
                // The flag is mirrored and written out on every set, even when the value is
                // unchanged.
                TimReturnData.IsUseTx = value;
                MemoryMappedFilesHelper.WriteMemoryFiles(TxImMemoryFileName.OTS_TxImReturnModel, Json.ToJson(TimReturnData));
            }
        }

        /// <summary>
        /// 共享状态返回对象类
        /// </summary>
        public static TxImReturnModel TimReturnData { get; set; } = new TxImReturnModel();

        /// <summary>
        /// 当前腾讯im操作人
        /// </summary>
        public static TximOperatorModel NowTxUser { get; set; } = new TximOperatorModel();



        /// <summary>
        /// 消息循环间隔时间
        /// </summary>
        public static int Interval { get; set; } = 2000;

        public static string ServerHost { get; set; } = "";

        /// <summary>
        /// 获取的信息条数
        /// </summary>
        public static int GetMessageCount { get; set; } = 5;

        /// <summary>
        /// 是否回执
        /// </summary>
        public static bool IsReceipt { get; set; } = true;

        internal static bool CheckConfigIsDone()
        {
            bool isCheckDone = true;
            // Returns false when Tenant or ServerHost is reported empty by IsEmpty or Interval is
            // zero or negative.
            if (Tenant.IsEmpty() || Interval <= 0 || ServerHost.IsEmpty())
            {
                isCheckDone = false;
            }
            return isCheckDone;
        }
    }
}
