using ManageTIM;

namespace JaltaVio.OTSClient.Assist.Business.IMBusiness.TXIM.SDK
{
    /// <summary>
    /// Both callbacks have empty bodies, so the call's outcome is not recorded anywhere.
    /// </summary>
    public class TIMCallback : ITIMCallback
    {
        public void OnError(int error_code, string error_message)
        {
        }

        public void OnSuccess()
        {

        }
    }

    /// <summary>
    /// TIM登录回调
    /// </summary>
    public class TIMLoginCallback : ITIMCallback
    {
        private TIMLoginType loginType;
        /// <summary>
        /// Written by OnError and OnSuccess; whichever of them runs last decides the value.
        /// </summary>
        private bool isSuccess { get; set; }
        public TIMLoginCallback(TIMLoginType loginType)
        {
            this.loginType = loginType;
        }

        /// <summary>
        /// 实现ITIMCallback接口 处理统一错误回调
        /// </summary>
        /// <param name="error_code"></param>
        /// <param name="error_message"></param>
        public void OnError(int error_code, string error_message)
        {
            isSuccess = false;
        }

        public void OnSuccess()
        {
            isSuccess = true;
        }
    }


    /// <summary>
    /// TIM发送消息回调
    /// </summary>
    public class TIMSendCallback : ITIMSendCallback
    {
        private bool isSuccess = false;
        
        private string message;
        
        private string userId;

        /// <summary>
        /// False until the TIMMessageStatus overload of OnSendSuccess runs; errors and the
        /// TIMMessage overload leave it as is.
        /// </summary>
        public bool IsSuccess()
        {
            return isSuccess;
        }
        /// <summary>
        /// Argument order is userId first, then message.
        /// </summary>
        public TIMSendCallback( string userId,string message)
        {
            this.message = message;
            this.userId = userId;
        }

        /// <summary>
        /// 发送错误回调 每个发送方法都会触发
        /// </summary>
        /// <param name="error_code"></param>
        /// <param name="error_message"></param>
        public void OnSendError(int error_code, string error_message)
        {

        }

        /// <summary>
        /// 进度回调 图片和文件发送时触发 每个发送方法都会触发
        /// </summary>
        /// <param name="progress"></param>
        public void OnSendProgress(int progress)
        {
        }

        /// <summary>
        /// 普通消息发送成功回调 返回 TIMMessage
        /// </summary>
        /// <param name="value"></param>
        public void OnSendSuccess(TIMMessage value)
        {
        }
        /// <summary>
        /// 简单消息发送成功回调 返回 TIMMessageStatus
        /// </summary>
        /// <param name="status"></param>
        public void OnSendSuccess(TIMMessageStatus status)
        {
            // The only place the flag turns true; nothing resets it afterwards.
            isSuccess = true;

        }
    }

    /// <summary>
    /// TIM进入群组回调
    /// </summary>
    public class TIMJoinGroupCallback : ITIMCallback
    {
        /// <summary>
        /// Starts false; OnSuccess sets it true and OnError sets it back to false.
        /// </summary>
        private bool isSuccess { get; set; }
        public TIMJoinGroupCallback() {}
        /// <summary>
        /// 实现ITIMCallback接口 处理统一错误回调
        /// </summary>
        /// <param name="error_code"></param>
        /// <param name="error_message"></param>
        public void OnError(int error_code, string error_message)
        {
            isSuccess = false;
        }

        public void OnSuccess()
        {
            isSuccess = true;

        }
    }
}
