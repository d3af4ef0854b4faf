/*
 * One terminal login record: user, school, login time and a hash of the terminal details.
 * appVersion is "2.0" unless it is set.
 */
namespace JaltaVio.OTSClient.Model.SQLite.appLogDB
{
    using System;

    public class LoginUserPCInfo
    {
        public int userPCInfoId { get; set; }//终端信息ID

        public string userPCInfoMD5 { get; set; }//登录考试终端详细信息MD5

        public int schoolId { get; set; }//学校ID

        public string SchoolCode { get; set; }//学校编号

        public string userName { get; set; }//用户名

        public DateTime loginTime { get; set; }//登录时间

        public string appVersion { get; set; } = "2.0";//应用版本
    }
}
