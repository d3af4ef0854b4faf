using System;

namespace JaltaVio.OTSClient.Model.Api.ManageService
{
    /// <summary>
    /// 日志主地址传输参数
    /// </summary>
    public class LogMajorInfoParamModel
    {
        /// <summary>
        /// 日志记录的MD5
        /// </summary>
        public string LogMd5 { set; get; }
        /// <summary>
        /// 日志内容
        /// </summary>
        public string LogInfo { set; get; }
        /// <summary>
        /// 日志等级
        /// </summary>
        public int? Level { set; get; }
        /// <summary>
        /// 日志类型
        /// </summary>
        public string LogType { set; get; }
    }

    /// <summary>
    /// 日志记录表传输字段
    /// </summary>
    public class LogRecordParamModel
    {
        /// <summary>
        /// 日志详细表ID
        /// </summary>
        public string LogId { set; get; }
        /// <summary>
        /// 日志详细内容MD5
        /// </summary>
        public string LogInfoMd5 { set; get; }
        /// <summary>
        /// 机器码MD5
        /// </summary>
        public string PCMd5 { set; get; }
        /// <summary>
        /// 用户名
        /// </summary>
        public string UserName { set; get; }
        /// <summary>
        /// 学校ID
        /// </summary>
        public string SchoolCode { set; get; }
        /// <summary>
        /// 记录的时间
        /// </summary>
        public DateTime LogTime { set; get; }
    }

    /// <summary>
    /// Upload context for one user and tenant; uploadId is a Guid here, so an unset value is
    /// Guid.Empty.
    /// </summary>
    public class UploadFileToOTSModel
    {
        /// <summary>
        /// This is a Guid, while UploadFileToOTSParamModel holds uploadId as a string, so moving it
        /// between the two needs a conversion.
        /// </summary>
        public Guid uploadId { set; get; }
        public string userId { set; get; }
        public string tenant { set; get; }

    }

    /// <summary>
    /// Lookup key for an update path: tenant code plus application identity.
    /// </summary>
    public class VerGetUpdatePathRequest
    {
        /// <summary>
        /// 租户代码
        /// </summary>
        public string tenantCode { get; set; }
        /// <summary>
        /// 应用标识
        /// </summary>
        public string appIdentity { get; set; }
    }
    /// <summary>
    /// forcedUpdate and isUse are plain bools, so they read as false when not set; version is a
    /// string, not a number.
    /// </summary>
    public class VerGetUpdatePathResult
    {
        /// <summary>
        /// 版本号
        /// </summary>
        public string version { get; set; }
        /// <summary>
        /// 应用标识
        /// </summary>
        public string appIdentity { get; set; }
        /// <summary>
        /// 是否强制更新
        /// </summary>
        public bool forcedUpdate { get; set; }
        /// <summary>
        /// 是否启用
        /// </summary>
        public bool isUse { get; set; }
        /// <summary>
        /// 更新地址
        /// </summary>
        public string updatePath { get; set; }
        /// <summary>
        /// 租户
        /// </summary>
        public string tenant { get; set; }
        /// <summary>
        /// 版本类型
        /// </summary>
        public int VersionType { get; set; }
        /// <summary>
        /// 主键ID
        /// </summary>
        public int AppVersionManageID { get; set; }
    }
    /// <summary>
    /// Pairs a tenant code with an AppVersionManageID; an unset ID is 0.
    /// </summary>
    public class CountUpUpdateParam
    {
        /// <summary>
        /// 租户代码
        /// </summary>
        public string tenantCode { get; set; }
        /// <summary>
        /// 主键ID
        /// </summary>
        public int AppVersionManageID { get; set; }
    }

    /// <summary>
    /// Holds only the user name and school code, no password.
    /// </summary>
    public class UserLoginInfoModel
    {
        /// <summary>
        /// 用户名
        /// </summary>
        public string userName { get; set; }
        /// <summary>
        /// 学校代码
        /// </summary>
        public string schoolCode { get; set; }
    }



}
