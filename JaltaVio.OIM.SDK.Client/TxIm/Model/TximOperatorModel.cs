/*
 * Serializable description of the IM login user, read as JSON from the user shared file;
 * SetLoginUserInfo later overwrites UserId, userSig and sdkAppId with the values used to log in.
 */
using System;

namespace JaltaVio.OTSClient.Assist.Business.IMBusiness.TXIM.Model
{
    /// <summary>
    /// 腾讯登录用户
    /// </summary>
    [Serializable]
    public class TximOperatorModel
    {
        /// <summary>
        /// TRTC登录用户
        /// </summary>
        public string RealUserId { get; set; }
        public string UserId { get; set; }

        public string RealName { get; set; }

        public string UserName { get; set; }

        public string TenantCode { get; set; }
        public string TenantName { get; set; }



        public long sdkAppId { get; set; }
        public string userSig { get; set; }
        public string groupId { get; set; }

        /// <summary>
        /// Login sends this id, so it returns whatever SetLoginUserInfo stored in UserId, not
        /// RealUserId.
        /// </summary>
        public string TencentUserId()
        {
            return UserId;
        }
    }
}
