namespace JaltaVio.OTSClient.Business.RunTime
{
    /// <summary>
    /// It has no access modifier, so only this assembly can see or implement it.
    /// </summary>
    interface IRunTime
    {
        /// <summary>
        /// 进行操作
        /// </summary>
        bool Do();

        /// <summary>
        /// 检测
        /// </summary>       
        bool Check();
    }
}
