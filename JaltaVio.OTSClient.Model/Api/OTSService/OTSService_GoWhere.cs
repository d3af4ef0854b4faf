namespace JaltaVio.OTSClient.Model.Api.OTSService
{
    public enum enumGoWhere
    {
        /// <summary>
        /// 跳转至考前确认页面-（有充值考试检查）
        /// </summary>
        goPayment = 0,
        /// <summary>
        /// 跳转至考生活动的Home页面
        /// </summary>
        goHome = 1,
        /// <summary>
        /// 跳转至试卷的Submit页面
        /// </summary>
        goSubmit = 2,
        /// <summary>
        /// 跳转至考生试卷界面
        /// </summary>
        goExam = 3,
        /// <summary>
        /// 开始考试前检查
        /// </summary>
        startCheck = 4,
        /// <summary>
        /// 考试前检查完成
        /// </summary>
        endCheck = 5,
        /// <summary>
        /// 跳转至OEE页面
        /// </summary>
        goOee = 6,
        /// <summary>
        /// 跳转至认证签场界面
        /// </summary>
        goCheckCode = 7,
        /// <summary>
        /// 跳转至认证签场界面
        /// </summary>
        goSign = 8,
        end = 9, livenessCheckEnd, timesUp, livenessCheckTest, examing, home = goHome
    }

    //导航类型
    public enum enumNavType
    {
        /// <summary>
        /// 跳转页面
        /// </summary>
        go = 0,
        /// <summary>
        /// 显示提示消息
        /// </summary>
        showMessageNoGo = 1,
        /// <summary>
        /// 显示消息并执行跳转动作
        /// </summary>
        showMessageGo = 2,
        Front, action, home
    }

    public enum enumExamType
    {
        /// <summary>
        /// 无
        /// </summary>
        none = 0,
        /// <summary>
        /// 无纸化
        /// </summary>
        exam = 1,
        /// <summary>
        /// 有纸化
        /// </summary>
        examDa = 2,
        game, photoExamTest
    }

    public enum enumExamCheckType
    {
        /// <summary>
        /// 无
        /// </summary>
        none = 0,
        /// <summary>
        /// 拍照
        /// </summary>
        photo = 1,
        /// <summary>
        /// 活体
        /// </summary>
        live = 2,
        Options = 3, Video, noPhotoTest, clientCheckOk, isPhotoTest, NoCheck = none
    }

    public enum enumExamPageCheckType
    {
        /// <summary>
        /// 无
        /// </summary>
        none = 0,
        /// <summary>
        /// 拍照
        /// </summary>
        photo = 1,
        Check = 2, photoStart, NoCheck = none
    }
}
