namespace JaltaVio.OTSClient.Model.App.AppModel
{
    /// <summary>
    /// 检测状态
    /// </summary>
    public enum enumQrState
    {
        /// <summary>
        /// 等待手机扫描
        /// </summary>
        Qr未扫描 = 101,
        /// <summary>
        /// 手机已经扫描
        /// </summary>
        Qr已扫描 = 102,
        /// <summary>
        /// 当前key超时
        /// </summary>
        Qr当前Key超时 = 103,
        /// <summary>
        /// 活体检测通过
        /// </summary>
        Check手机活体检测通过 = 201,
        /// <summary>
        /// 活体检测未通过
        /// </summary>
        Check手机活体检测不通过 = 202
    }
    /// <summary>
    /// 操作码
    /// </summary>
    public enum OperationTypeEnum
    {
        restart = 1,
        exit = 2,
        重启 = restart,
        退出 = exit,
    }



    /// <summary>
    /// 检查框状态
    /// </summary>
    public enum EnumCheckState
    {
        /// <summary>
        /// 状态：尚未检查
        /// </summary>
        待检测,
        /// <summary>
        /// 状态：正在检查
        /// </summary>
        进行中,
        /// <summary>
        /// 状态：检查通过
        /// </summary>
        已通过,
        /// <summary>
        /// 状态：检查未通过
        /// </summary>
        有异常,
        // 各检测项与检测界面沿用的同义名称
        等待检测 = 待检测, Ready = 待检测,
        Checking = 进行中, doing = 进行中, OnChekc = 进行中, SelfCheck = 进行中,
        成功 = 已通过, Success = 已通过, complete = 已通过, 检测通过 = 已通过,
        失败 = 有异常, fail = 有异常, error = 有异常, CheckFaild = 有异常, Warn = 有异常, 虚拟摄像头APP = 有异常, YiJianCe = 有异常
    }
}
