using System.Data;
using System.Data.SQLite;
using System.IO;

namespace JaltaVio.OTSClient.Utils
{
    /// <summary>
    /// SQLite 库文件配置
    /// </summary>
    public class SqliteDBConfigItem
    {
        public string DBDirPath { get; set; }
        public string DBFileName { get; set; }
        public string DBPassword { get; set; }
        /// <summary>
        /// 库文件不存在时执行的建表脚本
        /// </summary>
        public string DBScript { get; set; }
        public string DBFileFullPath { get; set; }
    }

    /// <summary>
    /// SQLite 访问帮助类：库文件不存在时按 DBScript 创建
    /// </summary>
    public class SQLiteHelper
    {
        private readonly string connectionString;

        public SQLiteHelper(SqliteDBConfigItem config, bool isUsePassword = false)
        {
            connectionString = new SQLiteConnectionStringBuilder { DataSource = config.DBFileFullPath, Password = isUsePassword ? config.DBPassword : null }.ConnectionString;
            if (!File.Exists(config.DBFileFullPath))
            {
                Directory.CreateDirectory(config.DBDirPath);
                ExecuteNonQuery(config.DBScript);
            }
        }

        public DataTable ExecuteQuery(string sql, params SQLiteParameter[] parameters)
        {
            using (var conn = new SQLiteConnection(connectionString))
            using (var cmd = new SQLiteCommand(sql, conn))
            {
                cmd.Parameters.AddRange(parameters);
                var table = new DataTable();
                new SQLiteDataAdapter(cmd).Fill(table);
                return table;
            }
        }

        public int ExecuteNonQuery(string sql, params SQLiteParameter[] parameters)
        {
            using (var conn = new SQLiteConnection(connectionString))
            using (var cmd = new SQLiteCommand(sql, conn))
            {
                conn.Open();
                cmd.Parameters.AddRange(parameters);
                return cmd.ExecuteNonQuery();
            }
        }
    }
}
