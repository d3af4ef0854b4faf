using JaltaVio.OTSClient.Utils.Extend;
using JaltaVio.OTSClient.Utils.Log;
using log4net;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace JaltaVio.OTSClient.Utils
{

    public class LogHelper
    {
        public static readonly ILog loginfo = LogManager.GetLogger("loginfo");

        public static readonly ILog logerror = LogManager.GetLogger("logerror");


        public static void WriteLog(string info)
        {
            if (loginfo.IsInfoEnabled)
            {
                loginfo.Error(info);
            }
        }

        public static void WriteLog(string info, Exception ex)
        {
            if (logerror.IsErrorEnabled)
            {
                logerror.Error(info, ex);

            }
        }

        public static List<string> SkipLogType { get; private set; } = new List<string>();
        /// <summary>
        /// [clear]=清空
        /// </summary>
        /// <param name="logTypestr"></param>
        public static void SetSkipLogType(string logTypestr)
        {
            try
            {
                if (SkipLogType == null)
                    SkipLogType = new List<string>();
                if (!string.IsNullOrEmpty(logTypestr) && !logTypestr.Equals("[Default]"))
                {
                    if (logTypestr.Contains("[clear]"))
                    {
                        SkipLogType.Clear();
                    }
                    else
                    {
                        SkipLogType.AddRange(logTypestr.Split(','));
                        SkipLogType = SkipLogType.Distinct().ToList();
                    }
                }
            }
            catch
            {
                SkipLogType = new List<string>();
            }
        }



        /// <summary>
        /// 记录调试日志
        /// </summary>
        /// <param name="logInfo"></param>
        public static void WriteDebugLog(string logInfo)
        {
        }
        /// <summary>
        /// 记录信息日志
        /// </summary>
        /// <param name="logType"></param>
        /// <param name="logInfo"></param>
        public static void WriteInfoLog(string logType, string logInfo)
        {
            WriteErrorLog(logType, 101, new Exception(logInfo));
        }
        /// <summary>
        /// 记录信息日志
        /// </summary>
        /// <param name="logInfo"></param>
        public static void WriteInfoLog(string logInfo)
        {
            WriteErrorLog("InfoLog", 101, new Exception(logInfo));
        }
        /// <summary>
        /// 记录错误信息（默认等级）
        /// </summary>
        public static void WriteErrorLog(string logType, Exception ex)
        {
            WriteErrorLog(logType, 1, ex);
        }

        /// <summary>
        /// 记录错误信息
        /// </summary>
        /// <param name="logType"></param>
        /// <param name="level"></param>
        /// <param name="ex"></param>
        public static void WriteErrorLog(string logType, int level, Exception ex)
        {
            WriteErrorLog(logType, level, ex, "", false);

        }



        /// <summary>
        /// 记录错误信息
        /// </summary>
        /// <param name="logType"></param>  日志类型
        /// <param name="level"></param>    日志错误等级
        /// <param name="ex"></param>       错误信息
        /// <param name="accorUrl"></param> 附加URL信息
        /// <param name="isWriteLogToSqlLite"></param> 是否直接写入本地日志库
        public static void WriteErrorLog(string logType, int level, Exception ex, string accorUrl = "", bool isWriteLogToSqlLite = false)
        {
            if (!SkipLogType.Contains(logType))
            {
                Task.Run(() =>
                {
                    StringBuilder sb = new StringBuilder();
                    if (ex != null)
                    {
                        if (ex.Message != null) sb.AppendLine(ex.Message);
                        if (ex.TargetSite != null) sb.AppendLine(ex.TargetSite.Name);
                        if (ex.Source != null) sb.AppendLine(ex.Source);
                        if (ex.StackTrace != null) sb.AppendLine(ex.StackTrace);
                        if (ex.HelpLink != null) sb.AppendLine(ex.HelpLink);
                    }
                    else
                    {
                        sb.AppendLine("Exception null?");
                    }
                    if (!string.IsNullOrEmpty(accorUrl))
                    {
                        sb.AppendLine(accorUrl);
                    }
                    if (isWriteLogToSqlLite)
                    {
                        WriteLog(logType, level, sb.ToString());
                        return;
                    }
                    if (!Utils.Log.LogData.SendLog(sb.ToString(), level, logType))
                    {
                        WriteLog(logType, level, sb.ToString());
                    }
                    return;
                });
            }
        }



        static SqliteDBConfigItem _AppLogDBConfig = new SqliteDBConfigItem()
        {
            DBDirPath = string.Format("{0}\\OTSClientData", AppHelper.AppUserDir),
            DBFileName = "Log.otsdb",
            DBPassword = SecurityHelper.GetStrMD5("LOG_DB_PASSWORD_PLACEHOLDER"),
            DBScript = "CREATE TABLE IF NOT EXISTS tab_l_logInfo( logMd5 varchar(32),userName varchar(200),schoolCode varchar(200), logType varchar(32), logInfo TEXT,level integer,createDate DATETIME );",
            DBFileFullPath = string.Format("{0}\\{1}", string.Format("{0}\\OTSClientData", AppHelper.AppUserDir), "Log.otsdb")
        };
        /// <summary>
        /// 写入日志到内部DB
        /// </summary>
        /// <param name="logType"></param>
        /// <param name="level"></param>
        /// <param name="logInfo"></param>
        private static void WriteLog(string logType, int level, string logInfo)
        {
            try
            {
                UserInfoForLog user = LogData.GetUserInfo();
                if (!string.IsNullOrEmpty(user.userName) && user.userName.Length > 50)
                {
                    user.userName = user.userName.Substring(0, 50);
                }
                user.userName = user.userName + ";" + user.PCMd5;

                StringBuilder sql = new StringBuilder();
                sql.Append("insert into tab_l_logInfo (logMd5,userName,schoolCode,logType,logInfo,level,createDate) values(");
                sql.Append("@logMd5,@userName,@schoolCode,@logType,@logInfo,@level,@createDate");
                sql.Append(" );");

                string logMd5 = SecurityHelper.GetStrMD5(("{0}_{1}").StrFormat(logType, logInfo));

                SQLiteHelper sql2H = new SQLiteHelper(_AppLogDBConfig, false);

                List<SQLiteParameter> para = new List<SQLiteParameter>();

                para.Add(new SQLiteParameter { ParameterName = "@logMd5", Value = logMd5 });
                para.Add(new SQLiteParameter { ParameterName = "@userName", Value = user.userName });
                para.Add(new SQLiteParameter { ParameterName = "@schoolCode", Value = user.schoolCode });
                para.Add(new SQLiteParameter { ParameterName = "@logType", Value = logType });
                para.Add(new SQLiteParameter { ParameterName = "@logInfo", Value = logInfo });
                para.Add(new SQLiteParameter { ParameterName = "@level", Value = level });
                para.Add(new SQLiteParameter { ParameterName = "@createDate", Value = DateTime.Now });

                sql2H.ExecuteNonQuery(sql.ToString(), para.ToArray());
            }
            catch (Exception)
            {
            }

        }

        public static DataTable ReadAllLog(string path)
        {
            try
            {
                SqliteDBConfigItem item = new SqliteDBConfigItem();
                item.DBDirPath = path;
                item.DBFileName = "Log.otsdb";
                item.DBPassword = SecurityHelper.GetStrMD5("LOG_DB_PASSWORD_PLACEHOLDER");
                item.DBScript = "CREATE TABLE IF NOT EXISTS tab_l_logInfo( logMd5 varchar(32),userName varchar(200),schoolCode varchar(200), logType varchar(32), logInfo TEXT,level integer,createDate DATETIME );";
                item.DBFileFullPath = string.Format("{0}\\{1}", path, "Log.otsdb");

                StringBuilder sql = new StringBuilder();
                sql.Append(" select * from tab_l_logInfo ORDER BY createDate DESC ");

                SQLiteHelper sql2H = new SQLiteHelper(item, false);

                List<SQLiteParameter> para = new List<SQLiteParameter>();


                var reVal = sql2H.ExecuteQuery(sql.ToString(), para.ToArray());



                return reVal;
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrorLog("ReadAllLog", 8, ex);
                throw;
            }
        }

        public static DataTable ReadLog()
        {
            try
            {

                StringBuilder sql = new StringBuilder();
                sql.Append(" select * from tab_l_logInfo where createDate in (select  max(createDate) createDate from tab_l_logInfo group by logMd5)");

                SQLiteHelper sql2H = new SQLiteHelper(_AppLogDBConfig, false);

                List<SQLiteParameter> para = new List<SQLiteParameter>();


                var reVal = sql2H.ExecuteQuery(sql.ToString(), para.ToArray());

                return reVal;
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrorLog("ReadLog", 8, ex);
                throw;
            }
        }

        public static int DeleteData()
        {
            try
            {

                StringBuilder sql = new StringBuilder();
                sql.Append("DELETE FROM tab_l_logInfo");

                SQLiteHelper sql2H = new SQLiteHelper(_AppLogDBConfig, false);

                List<SQLiteParameter> para = new List<SQLiteParameter>();


                return sql2H.ExecuteNonQuery(sql.ToString(), para.ToArray());

            }
            catch (Exception ex)
            {
                LogHelper.WriteErrorLog("DeleteData", 8, ex);
                throw;
            }
        }
    }
}
