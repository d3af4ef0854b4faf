// 替身：ManageTIM，腾讯云即时通信 IM 的 SDK（真实的连接腾讯的 IM 云）
// 只有一个实例；Login 即回调 OnSuccess，之后 GetLoginStatus 为 1（已登录），Logout 后为 3（未登录）；
// 已登录才能加入群组；收消息的监听者保存在实例里，由 PushTextMessage 扮演云端把文本消息推给它们
using System;
using System.Collections.Generic;

namespace ManageTIM
{
    public struct TIMSDKConfig
    {
        public string initPath;
        public string logPath;
    }

    public class TIMMessage { }

    public enum TIMMessageStatus
    {
        kTIMMsg_Sending = 1,
        kTIMMsg_SendSucc = 2,
        kTIMMsg_SendFail = 3
    }

    public class TIMUserFullInfo
    {
        public string user_profile_identifier { get; set; }
    }

    public class TIMGroupMemberFullInfo
    {
        public string group_member_info_identifier { get; set; }
    }

    public interface ITIMCallback
    {
        void OnSuccess();
        void OnError(int error_code, string error_message);
    }

    public interface ITIMSendCallback
    {
        void OnSendSuccess(TIMMessage value);
        void OnSendSuccess(TIMMessageStatus status);
        void OnSendError(int error_code, string error_message);
        void OnSendProgress(int progress);
    }

    public interface ITIMSimpleMsgListener
    {
        void OnRecvC2CTextMessage(string msgID, TIMUserFullInfo sender, string text);
        void OnRecvGroupTextMessage(string msgID, string groupID, TIMGroupMemberFullInfo sender, string text);
    }

    public class ITIMCloud
    {
        private const int StatusLogined = 1, StatusLogout = 3;
        private static readonly ITIMCloud instance = new ITIMCloud();

        private readonly object lockObj = new object();
        private readonly List<ITIMSimpleMsgListener> listeners = new List<ITIMSimpleMsgListener>();
        private readonly HashSet<string> groups = new HashSet<string>();
        private bool initialized;
        private int sdkAppId;
        private TIMSDKConfig config;
        private string userId;
        private int loginStatus = StatusLogout;

        private ITIMCloud() { }

        public static ITIMCloud getTIMInstance()
        {
            return instance;
        }

        public bool InitSDK(int sdkAppId, ref TIMSDKConfig config)
        {
            this.sdkAppId = sdkAppId;
            this.config = config;
            initialized = true;
            return true;
        }

        public void UnInitSDK()
        {
            initialized = false;
        }

        public string GetVersion()
        {
            return "stand-in";
        }

        public long GetServerTime()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        public void Login(string userID, string userSig, ITIMCallback callback)
        {
            if (!initialized)
            {
                callback.OnError(6013, "sdk not init");
                return;
            }
            lock (lockObj)
            {
                userId = userID;
                loginStatus = StatusLogined;
            }
            callback.OnSuccess();
        }

        public void Logout(ITIMCallback callback)
        {
            lock (lockObj)
            {
                userId = null;
                loginStatus = StatusLogout;
                groups.Clear();
            }
            callback.OnSuccess();
        }

        public int GetLoginStatus()
        {
            return loginStatus;
        }

        public void JoinGroup(string groupID, string message, ITIMCallback callback)
        {
            if (loginStatus != StatusLogined)
            {
                callback.OnError(6014, "not logged in");
                return;
            }
            lock (lockObj)
            {
                groups.Add(groupID);
            }
            callback.OnSuccess();
        }

        public void AddSimpleMsgListener(ITIMSimpleMsgListener listener)
        {
            lock (lockObj)
            {
                listeners.Add(listener);
            }
        }

        /// <summary>
        /// 扮演云端推送一条文本消息：groupID 为空时是单聊消息，否则是已加入群组的群消息
        /// </summary>
        public void PushTextMessage(string groupID, string senderID, string text)
        {
            ITIMSimpleMsgListener[] targets;
            lock (lockObj)
            {
                if (loginStatus != StatusLogined || (!string.IsNullOrEmpty(groupID) && !groups.Contains(groupID)))
                {
                    return;
                }
                targets = listeners.ToArray();
            }
            var msgID = Guid.NewGuid().ToString("N");
            foreach (var listener in targets)
            {
                if (string.IsNullOrEmpty(groupID))
                {
                    listener.OnRecvC2CTextMessage(msgID, new TIMUserFullInfo { user_profile_identifier = senderID }, text);
                }
                else
                {
                    listener.OnRecvGroupTextMessage(msgID, groupID, new TIMGroupMemberFullInfo { group_member_info_identifier = senderID }, text);
                }
            }
        }
    }
}
