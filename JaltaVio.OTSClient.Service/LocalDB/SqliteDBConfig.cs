using JaltaVio.OTSClient.Utils;
using JaltaVio.OTSClient.Utils.Extend;
using System;
using System.IO;
using System.Linq;

namespace JaltaVio.OTSClient.Business.LocalDB
{
    /// <summary>
    /// 本地库配置：应用库、用户库在用户数据目录的 OTSClientData 下；页面资源库在程序目录的 OTSClientData 下，
    /// 库文件不存在时按脚本建表，并写入随程序发布的页面文件（OTSClientData\Page 及其下各目录，路径相对 Page、以 / 分隔）
    /// </summary>
    public static class SqliteDBConfig
    {
        static readonly string userDataDir = Path.Combine(AppHelper.AppUserDir, "OTSClientData");
        static readonly string appDataDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OTSClientData");
        static readonly string pageDir = Path.Combine(appDataDir, "Page");

        public static SqliteDBConfigItem AppDBConfig { get; set; } = new SqliteDBConfigItem
        {
            DBDirPath = userDataDir,
            DBFileName = "App.otsdb",
            DBFileFullPath = Path.Combine(userDataDir, "App.otsdb"),
            DBScript = "CREATE TABLE IF NOT EXISTS checkInfo ( UserName varchar(20), OccerTime varchar(20),Reason nvarchar(100),FirstCheckPass integer,IsFirstCheck integer,AlreadCheck integer);"
                + "CREATE TABLE IF NOT EXISTS cominfo(Id integer,Content nvarchar(100));CREATE TABLE IF NOT EXISTS vircam(Id integer, Content nvarchar(100));"
        };

        public static SqliteDBConfigItem AppUserDBConfig { get; set; } = new SqliteDBConfigItem
        {
            DBDirPath = userDataDir,
            DBFileName = "AppUser.otsdb",
            DBFileFullPath = Path.Combine(userDataDir, "AppUser.otsdb"),
            DBScript = "CREATE TABLE IF NOT EXISTS tab_u_tempLocalSave(answerPaperRecordId varchar(64), tempSaveData TEXT, createDate DATETIME);"
        };

        public static SqliteDBConfigItem AppResourceDBConfig { get; set; } = new SqliteDBConfigItem
        {
            DBDirPath = appDataDir,
            DBFileName = "AppResource.otsdb",
            DBFileFullPath = Path.Combine(appDataDir, "AppResource.otsdb"),
            DBScript = "CREATE TABLE IF NOT EXISTS tab_r_pageResourceData(filePath varchar(500), fileBody TEXT);"
                + string.Concat((Directory.Exists(pageDir) ? Directory.GetFiles(pageDir, "*", SearchOption.AllDirectories) : new string[0]).Select(f =>
                    "INSERT INTO tab_r_pageResourceData(filePath, fileBody) VALUES('/{0}', '{1}');".StrFormat(f.Substring(pageDir.Length + 1).Replace('\\', '/'), f.FileToBase64())))
        };
    }
}
