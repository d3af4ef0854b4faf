/*
 * One log entry with its text, a hash, a free-form type, a level and a time, tied to a school code
 * and user name.
 */
namespace JaltaVio.OTSClient.Model.SQLite.appLogDB
{
    using System;

    public class ots_tab_log_loginfo
    {
        public string logInfo { get; set; }//日志内容

        public string logMd5 { get; set; }//日志MD5值
		
        public string logType { get; set; }//日志类型（自定义分类）

        public string schoolCode { get; set; }//学校编号

        public string userName { get; set; }//用户名

        public long level { get; set; }//日志等级
        
        public DateTime createDate { get; set; }//日志时间
    }
}
