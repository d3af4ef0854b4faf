/*
 * Wraps an ITIMCloud instance from the ManageTIM SDK with init, login, logout, group join and
 * listener registration, turning login and logout into blocking calls that report success as a
 * boolean. Login and logout send the request and then poll GetTIMLoginStatus until the wanted
 * state appears or six seconds pass, caching the last seen state in loginStatus. Init, uninit,
 * login, logout, status and join swallow exceptions and report failure through their result or a
 * LOGOUT status. Login reads its credentials from OimTxClientConfig.NowTxUser, so
 * OimTxIm.SetLoginUserInfo has to run first.
 */
using System;
using JaltaVio.OTSClient.Utils.Json;
using ManageTIM;
using Newtonsoft.Json;


namespace JaltaVio.OTSClient.Assist.Business.IMBusiness.TXIM.SDK
{
    public class TIMService : ITIMCallback
    {
        private static object lockObj = new object();
        private static TIMService mInstance;




        private ITIMCloud mTIMCloud;
        /// <summary>
        /// Cached result of the last poll, updated only inside LoginTIM and TIMLogout; it starts as
        /// LOGOUT.
        /// </summary>
        public TIMLoginStatus loginStatus = TIMLoginStatus.TIM_STATUS_LOGOUT;

        public TIMService(ITIMCloud Timloud)
        {
            mTIMCloud = Timloud;
        }

        public bool InitTim(ulong sdk_app_id)
        {
            //初始化db和log
            bool isOpen = false;
            try
            {
                TIMSDKConfig mConfig = new TIMSDKConfig();
                // SDK database and log files go to an IM folder under the application base
                // directory.
                string initLogDbPath = AppDomain.CurrentDomain.BaseDirectory + "IM";
                mConfig.initPath = initLogDbPath;
                mConfig.logPath = initLogDbPath;
                // Convert.ToInt32 throws OverflowException for ids above int.MaxValue, which the
                // catch turns into a false result.
                if (mTIMCloud.InitSDK(Convert.ToInt32(sdk_app_id), ref mConfig))
                {
                    isOpen = true;
                }
            }
            catch (Exception ex)
            {
            }
            return isOpen;

        }

        public bool UnInitTIM()
        {
            bool isUnInitTim = false;
            try
            {
                // SDK teardown happens only after logout reached LOGOUT within the polling window,
                // or, if logout threw, as a best-effort call whose own errors are ignored.
                if (TIMLogout())
                {
                    mTIMCloud.UnInitSDK();
                }
            }
            catch (Exception ex)
            {
                try
                {
                    mTIMCloud.UnInitSDK();
                }
                catch
                {

                }
            }
            return isUnInitTim;
        }

        /// <summary>
        /// 获取SDK版本号
        /// </summary>
        /// <returns></returns>
        public string GetSDKVersion()
        {
            return mTIMCloud.GetVersion();
        }
        /// <summary>
        /// 登录
        /// </summary>
        /// <returns></returns>
        public bool LoginTIM()
        {
            bool isBeginLogin = false;
            try
            {
                // When the SDK already reports LOGINING or LOGINED no new login is sent and the
                // method returns false.
                if (GetTIMLoginStatus() != TIMLoginStatus.TIM_STATUS_LOGINING && GetTIMLoginStatus() != TIMLoginStatus.TIM_STATUS_LOGINED)
                {
                    mTIMCloud.Login(OimTxClientConfig.NowTxUser.TencentUserId(), OimTxClientConfig.NowTxUser.userSig, new TIMLoginCallback(TIMLoginType.TIM_LOGIN));
                    DateTime begin = DateTime.Now;
                    // Polls without sleeping, so the calling thread stays occupied for up to about
                    // six seconds; a cached loginStatus already equal to LOGINED skips the wait.
                    while (loginStatus != TIMLoginStatus.TIM_STATUS_LOGINED)
                    {
                        if (DateTools.GetSecondsStimeSpan(begin, DateTime.Now) >= 6)
                        {
                            break;
                        }
                        loginStatus = GetTIMLoginStatus();
                    }
                    // True only when the SDK reported LOGINED before the window closed.
                    isBeginLogin = loginStatus == TIMLoginStatus.TIM_STATUS_LOGINED;
                }
            }
            catch (Exception ex)
            {

            }
            return isBeginLogin;
        }
        /// <summary>
        /// 登出
        /// </summary>
        /// <returns></returns>
        public bool TIMLogout()
        {
            bool isLogOut = false;
            try
            {

                // Logout is sent unconditionally, even when the SDK already reports LOGOUT.
                mTIMCloud.Logout(new TIMLoginCallback(TIMLoginType.TIM_LOGOUT));
                DateTime begin = DateTime.Now;
                while (loginStatus != TIMLoginStatus.TIM_STATUS_LOGOUT)
                {
                    if (DateTools.GetSecondsStimeSpan(begin, DateTime.Now) >= 6)
                    {
                        break;
                    }
                    loginStatus = GetTIMLoginStatus();

                }
                isLogOut = loginStatus == TIMLoginStatus.TIM_STATUS_LOGOUT;
            }
            catch (Exception ex)
            {

            }
            return isLogOut;
        }
        /// <summary>
        /// 获取登录状态
        /// </summary>
        /// <returns></returns>
        public TIMLoginStatus GetTIMLoginStatus()
        {
            try
            {

                int status = mTIMCloud.GetLoginStatus();
                // Enum.Parse accepts any numeric string, so an undefined code yields an undefined
                // enum value rather than an exception; only an exception falls back to LOGOUT.
                return (TIMLoginStatus)(Enum.Parse(typeof(TIMLoginStatus), status.ToString()));
            }
            catch (Exception)
            {

            }
            return TIMLoginStatus.TIM_STATUS_LOGOUT;

        }



        /// <summary>
        /// 获取服务器时间
        /// </summary>
        /// <returns></returns>
        public long GetServerTime()
        {
            return mTIMCloud.GetServerTime();
        }
        #region 初始化回调委托对象

        private void InitCallbackDelegate()
        {
        }

        #endregion
        #region 加入群组
        /// <summary>
        /// 加入群组
        /// </summary>
        /// <param name="groupID"></param>
        /// <param name="message"></param>
        public void JoinGroup(string groupID, string message)
        {
            try
            {


                // A logged-out client is logged in first, which can block for up to six seconds.
                if (GetTIMLoginStatus() == TIMLoginStatus.TIM_STATUS_LOGOUT)
                {
                    LoginTIM();
                }

                // LOGINING is accepted too, so the join may be sent before login finishes; the
                // join callback's outcome is not read here.
                if (GetTIMLoginStatus() == TIMLoginStatus.TIM_STATUS_LOGINED ||
                    GetTIMLoginStatus() == TIMLoginStatus.TIM_STATUS_LOGINING)
                {
                    mTIMCloud.JoinGroup(groupID, message, new TIMJoinGroupCallback());
                }
            }
            catch (Exception ex)
            {
            }
        }

        #endregion

        #region 消息监听

        public void AddSimpleMsgListener()
        {
            // Each call registers a new listener with its own buffer and forwarding task.
            mTIMCloud.AddSimpleMsgListener(new TIMSimpleMsgListener());
        }

        /// <summary>
        /// Empty ITIMCallback handlers; no call in this class passes this object as a callback.
        /// </summary>
        public void OnSuccess()
        {

        }

        public void OnError(int error_code, string error_message)
        {

        }


        #endregion

    }

}
