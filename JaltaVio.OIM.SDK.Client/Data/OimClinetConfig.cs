/*
 * Holds process-wide client settings as static properties and reports whether the required ones
 * are set. Request calls CheckConfigIsDone before each network call.
 */
using System;
using JaltaVio.OIM.SDK.Client.Utils.Extend;

namespace JaltaVio.OIM.SDK.Client.Data
{
   public static class OimClientConfig
    {
        public static Boolean IsUseTx { get; set; } = false;

        private static String _tenant;

        public static String Tenant {
            get { 
               return _tenant; 
            }
            set {
                // Normalizes the tenant, e.g. " ab c" becomes "ABC". Only space characters are
                // removed, and a null value throws here.
                _tenant = value.ToUpper().Replace(" ", "");
            }
        }

        public static int Interval { get; set; } = 2000;

        public static String ServerHost { get; set; } = "";

        public static int GetMessageCount { get; set; } = 5;

        public static bool IsReceipt { get; set; } = true;


        public static Boolean CheckConfigIsDone()
        {
            Boolean result = true;
            // GetMessageCount, IsReceipt and IsUseTx are not checked.
            if (Tenant.IsEmpty() || Interval <= 0|| ServerHost.IsEmpty())
            {
                result = false;
            }
            return result;
        }
    }
}
