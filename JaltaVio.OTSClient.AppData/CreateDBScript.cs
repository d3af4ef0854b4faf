namespace JaltaVio.OTSClient.AppData
{
    /// <summary>
    /// All three scripts start null. Code that uses them must set or check them first.
    /// </summary>
    public class CreateDBScript
    {
        /// <summary>
        /// 本地数据库脚本
        /// </summary>
        public static string appDataDBScript { get; set; }
        /// <summary>
        /// 用户数据
        /// </summary>
        public static string appUserDBScript { get; set; }
        /// <summary>
        /// 日志数据
        /// </summary>
        public static string appLogDBScript { get; set; }
    }
}
