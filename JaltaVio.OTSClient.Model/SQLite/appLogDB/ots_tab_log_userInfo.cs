/*
 * User record for the log store; schoolId is nullable, so it may be absent.
 */
namespace JaltaVio.OTSClient.Model.SQLite.appLogDB
{
    public class ots_tab_log_userInfo
    {
        public string schoolCode { get; set; }//学校编号

        public int? schoolId { get; set; }//学校ID

        public string userName { get; set; }//用户名

        public string userPCInfo { get; set; }//登录考试终端详细信息
    }
}
