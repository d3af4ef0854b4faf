/*
 * Static facade that forwards IM operations to the shared TIMService held in tImService, which
 * must be assigned before any call or a NullReferenceException follows. It also composes the login
 * user id and keeps it in OimTxClientConfig.NowTxUser for TIMService.LoginTIM to read.
 */
using System;
using JaltaVio.OTSClient.Assist.Business.IMBusiness.TXIM.Model;
using JaltaVio.OTSClient.Assist.Business.IMBusiness.TXIM.SDK;
using JaltaVio.OTSClient.Utils.Json;
using JaltaVio.OTSClient.Utils;
using Newtonsoft.Json;

namespace JaltaVio.OTSClient.Assist.Business.IMBusiness.TXIM
{
   public class OimTxIm
    {
        //全局变量
        public static TIMService tImService { get; set; }
        public static bool TimInit(long sdkAppId)
        {
            return tImService.InitTim((ulong)sdkAppId);
        }

        public static void SetLoginUserInfo(string userId, string userSig, long sdkAppId,string tenant)
        {
            OimTxClientConfig.Tenant = tenant;
            // Example: tenant "ab c" and userId " u1 " give "OIM_UserMsg_ABC_U1"; the tenant part
            // was already normalised by the Tenant setter.
            string nowUserId = $"OIM_UserMsg_{OimTxClientConfig.Tenant.Replace(" ", "").Trim().ToUpper()}_{userId.Replace(" ", "").Trim().ToUpper()}";



            OimTxClientConfig.NowTxUser.UserId = nowUserId;
            OimTxClientConfig.NowTxUser.userSig = userSig;
            OimTxClientConfig.NowTxUser.sdkAppId = sdkAppId;
        }

        public static bool IsLogined()
        {
            return tImService.GetTIMLoginStatus() == TIMLoginStatus.TIM_STATUS_LOGINED;


        }
        public static bool TimLogin()
        {
           return  tImService.LoginTIM();
        }

        public static void TimLogout()
        {
            // Logout is skipped while IsUseTx is false.
            if (OimTxClientConfig.IsUseTx)
            {
                tImService.TIMLogout();
            }
        }
        public static void TimJoinGroup(string groupId)
        {
            // The join message is the tenant and the group id joined by an underscore.
            tImService.JoinGroup( groupId, $"{OimTxClientConfig.Tenant}_{groupId}");
        }
        public static void UnInitTIM()
        {

            // The flag is cleared first, so the shared return file reports IM as off before the
            // SDK is torn down.
            OimTxClientConfig.IsUseTx = false;
            tImService.UnInitTIM();

        }

        public static void AddSimpleMsgListener()
        {

            tImService.AddSimpleMsgListener();
        }

    }
}
