using System;

namespace JaltaVio.OTSClient.Business.CameraPlayerCode
{
    /// <summary>
    /// 由界面层挂上的摄像头操作（登录后初始化摄像头）
    /// </summary>
    public static class CameraAction
    {
        public static Action InitCamera;
    }
}
