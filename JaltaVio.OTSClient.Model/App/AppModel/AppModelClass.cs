using System;
using System.Collections.Generic;

namespace JaltaVio.OTSClient.Model.App.AppModel
{
    /// <summary>
    /// ProductCode and SerialNumber are uint, so they cannot go negative. An unset ManufactureDate
    /// is DateTime.MinValue, not null.
    /// </summary>
    public class DisplayInfoModel
    {
        /// <summary>
        /// 显示器厂商
        /// </summary>
        public string ManufacturerCode { get; set; }

        /// <summary>
        /// 厂家产品代码
        /// </summary>
        public uint ProductCode { get; set; }

        /// <summary>
        /// 显示时序
        /// </summary>
        public string Timings { get; set; }

        /// <summary>
        /// 制造日期
        /// </summary>
        public DateTime ManufactureDate { get; set; }

        /// <summary>
        /// 产品序列号
        /// </summary>
        public uint SerialNumber { get; set; }

        /// <summary>
        /// EDID信息
        /// </summary>
        public string EDIDInfo { get; set; }

        /// <summary>
        /// 显示器信息
        /// </summary>
        public string DisplayInfo { get; set; }

        /// <summary>
        /// This starts as an empty list, so callers can add to it without a null check. Assigning
        /// null still replaces it.
        /// </summary>
        public List<string> Descriptors { get; set; } = new List<string>(); //Edid显示显示信息

        /// <summary>
        /// This is null until something sets it. Nothing in this class fills it.
        /// </summary>
        public string EdidErrorMsg { get; set; }

    }

    /// <summary>
    /// 下载文件信息
    /// </summary>
    public class DownloadFileModel
    {
        /// <summary>
        /// 下载地址
        /// </summary>
        public string downloadFileUrl { get; set; }

        /// <summary>
        /// 文件名
        /// </summary>
        public string fileName { get; set; }
    }

    /// <summary>
    /// 人脸检查
    /// </summary>
    public class FaceCheckUserData
    {
        /// <summary>
        /// 用户名
        /// </summary>
        public string userName { get; set; }

        /// <summary>
        /// 姓名
        /// </summary>
        public string realName { get; set; }

        /// <summary>
        /// 学校编号
        /// </summary>
        public string schoolCode { get; set; }

        /// <summary>
        /// 考场ID
        /// </summary>
        public string arrangementId { get; set; }

        /// <summary>
        /// 考生ID
        /// </summary>
        public string answerPaperId { get; set; }

        /// <summary>
        /// OTS服务器Host
        /// </summary>
        public string otsHost { get; set; }
    }

    /// <summary>
    /// 人证验证状态
    /// </summary>
    public class CheckKeyData
    {   /// <summary>
        /// 检查Key
        /// </summary>
        public string checkKey { get; set; }

        /// <summary>
        /// 校验ID
        /// </summary>
        public string checkId { get; set; }

        /// <summary>
        /// 校验状态
        /// </summary>
        public enumQrState qrState { get; set; }

        /// <summary>
        /// 更换的检查Key
        /// </summary>
        public string newCheckKey { get; set; }

        /// <summary>
        /// 本地扫描时间
        /// </summary>
        public DateTime checkTime { get; set; }

        /// <summary>
        /// 读取本地数据次数
        /// </summary>
        public int checkCount { get; set; } = 0;
    }

    /// <summary>
    /// 高级管理员密文
    /// </summary>
    public class HighManageCiphertext
    {
        /// <summary>
        /// 特征码
        /// </summary>
        public string checkMd5 { get; set; }

        /// <summary>
        /// 解密密钥
        /// </summary>
        public List<string> passKeyWord { get; set; } = new List<string>();

        /// <summary>
        /// 校验数据
        /// </summary>
        public string dataInfo { get; set; }

        /// <summary>
        /// 时间
        /// </summary>
        public string timeStamp { get; set; }

    }

    /// <summary>
    /// The set value and the default are stored separately. Neither has an initializer, so an unset
    /// one is null, not empty.
    /// </summary>
    [Serializable]
    public class KeyValueModel
    {
        /// <summary>
        /// key
        /// </summary>
        public string key { get; set; }

        /// <summary>
        /// 设置值
        /// </summary>
        public string setValue { get; set; }

        /// <summary>
        /// 默认值
        /// </summary>
        public string defaultValue { get; set; }
    }

    /// <summary>
    /// 操作终端交互模型
    /// </summary>
    public class OperationClientModel
    {
        /// <summary>
        /// 服务器日志记录ID
        /// </summary>
        public int serverLogId { get; set; }

        /// <summary>
        /// 操作类型
        /// </summary>
        public OperationTypeEnum type { get; set; }

        /// <summary>
        /// 截止时间
        /// </summary>
        public DateTime cutOffTime { get; set; }
    }

    /// <summary>
    /// 操作终端交互参数模型
    /// </summary>
    public class OperationClientParamModel
    {
        /// <summary>
        /// 用户名
        /// </summary>
        public string userName { get; set; }

        /// <summary>
        /// 学校编号
        /// </summary>
        public string schoolCode { get; set; }

        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime startTime { get; set; } = System.DateTime.Now;
    }

    /// <summary>
    /// 客户端启动应用信息模型
    /// </summary>
    public class OtsClientAppInfoModel
    {
        /// <summary>
        /// PID
        /// </summary>
        public int pid { get; set; }
    }

    /// <summary>
    /// version is stored as text. A plain string comparison puts "10" before "9", so parse it
    /// before ordering versions.
    /// </summary>
    public class SchoolVerInfoModel
    {
        /// <summary>
        /// 编号
        /// </summary>
        public string schoolCode { get; set; }

        /// <summary>
        /// 学校名称
        /// </summary>
        public string schoolName { get; set; }

        /// <summary>
        /// 学校备注
        /// </summary>
        public string schoolDesc { get; set; }
        /// <summary>
        /// logo
        /// </summary>
        public string schoolLogo { get; set; }
        /// <summary>
        /// 版本
        /// </summary>
        public string version { get; set; }
    }

    /// <summary>
    /// 服务器Host模型
    /// </summary>
    public class ServerHostItemModel
    {
        /// <summary>
        /// 服务器地址
        /// </summary>
        public string serverHost { get; set; }

        /// <summary>
        /// 本地回路模式
        /// </summary>
        public bool isLocal { get; set; }

        /// <summary>
        /// 服务器幕后连接
        /// </summary>
        public bool isWeb { get; set; }

        /// <summary>
        /// 默认服务host
        /// </summary>
        public bool isDefault { get; set; }

        /// <summary>
        /// 使用服务器
        /// </summary>
        public bool isUse { get; set; }

        /// <summary>
        /// 是否出错
        /// </summary>
        public bool isError { get; set; }

        /// <summary>
        /// 最近请求出错
        /// </summary>
        public DateTime? lastNetErrorTime { get; set; }

        /// <summary>
        /// 网络出错次数
        /// </summary>
        public int netErrorCount { get; set; }

        /// <summary>
        /// 非默认地址排序
        /// </summary>
        public int order { get; set; } = 10;

        /// <summary>
        /// 非默认地址尝试次数
        /// </summary>
        public int unDefaultUseCount { get; set; }

        /// <summary>
        /// 是否可回归默认服务器
        /// </summary>
        public bool goDefault { get; set; }

    }

    /// <summary>
    /// 服务器Host模型
    /// </summary>
    public class ServerHostListModel
    {
        /// <summary>
        /// 服务器列表JSON
        /// </summary>
        public string ServerHostList { get; set; }
    }

    /// <summary>
    /// 单点登录配置
    /// </summary>
    public class SingleUserConfig
    {
        /// <summary>
        /// 关键字
        /// </summary>
        public string typeKey { get; set; }

        /// <summary>
        /// 配置值
        /// </summary>
        public string typeValue { get; set; }
    }
}
