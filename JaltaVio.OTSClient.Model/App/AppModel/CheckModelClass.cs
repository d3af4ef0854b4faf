using System.Collections.Generic;
using System.Drawing;

namespace JaltaVio.OTSClient.Model.App.AppModel
{
    /// <summary>
    /// 摄像头配置模型
    /// </summary>
    public class CameraConfigModel
    {
        /// <summary>
        /// 是否使用人脸检查
        /// </summary>
        public bool IsFaceDetect { get; set; }

        /// <summary>
        /// 是否使用活体检查
        /// </summary>
        public bool IsLiveCheck { get; set; }
    }

    /// <summary>
    /// 检查
    /// </summary>
    public class CheckModel
    {
        /// <summary>
        /// 异常
        /// </summary>
        public bool IsError { get; set; }

        /// <summary>
        /// 异常
        /// </summary>
        public int errorType { get; set; }

        /// <summary>
        /// 提示
        /// </summary>
        public string ErrorMessage { get; set; }
    }

    /// <summary>
    /// 服务端启动参数模型
    /// </summary>
    public class ClientStartParmModel
    {
        /// <summary>
        /// 节点名
        /// </summary>
        public string airborne { get; set; }

        /// <summary>
        /// PID 值
        /// </summary>
        public int pid { get; set; } = -1;

        /// <summary>
        /// 考试安排ID
        /// </summary>
        public string arrangementId { get; set; }

        /// <summary>
        /// accountType, st and tenant start as "" rather than null, so they can be compared or
        /// joined without a null check. isClientLogin below defaults to false.
        /// </summary>
        public string accountType { get; set; } = "";

        public string st { get; set; } = "";

        public string tenant { get; set; } = "";

        public bool isClientLogin { get; set; }
    }

    /// <summary>
    /// 配置信息
    /// </summary>
    public class ConfigModel
    {
        /// <summary>
        /// This starts as "". OTSApis, KillProcess, VOSList, balancingOTSServer, singleLoginConfig,
        /// schoolinfo, loginType, comConfig, vosCameraList and preExamNote have no initializer, so
        /// they stay null until set. Only OTSApiHostList, OTSKeys, preExamNotes, configInfoList and
        /// singleUserConfiguration start non-null.
        /// </summary>
        public string OTSApiHost { get; set; } = "";

        /// <summary>
        /// API服务器
        /// </summary>
        public List<ApiItem> OTSApis { get; set; }

        /// <summary>
        /// 进程配置
        /// </summary>
        public List<ProcessItem> KillProcess { get; set; }

        /// <summary>
        /// 信号服务
        /// </summary>
        public List<VOSItem> VOSList { get; set; }

        /// <summary>
        /// 负载均衡配置
        /// </summary>
        public ots_tab_config_school_balancingOTSServer balancingOTSServer { get; set; }

        /// <summary>
        /// This starts empty. Each entry holds a BalancingGroup as a string, while
        /// balancingOTSServer.userGroupCount is an int.
        /// </summary>
        public List<OTSHostItem> OTSApiHostList { get; set; } = new List<OTSHostItem>();

        /// <summary>
        /// 加密密钥
        /// </summary>
        public EncryptionItem OTSKeys { get; set; } = new EncryptionItem();

        /// <summary>
        /// 单点登录
        /// </summary>
        public ots_tab_config_school_singleLogin singleLoginConfig { get; set; }

        /// <summary>
        /// 学校信息
        /// </summary>
        public SchoolInfo schoolinfo { get; set; }

        /// <summary>
        /// 登录方式
        /// </summary>
        public LoginType loginType { get; set; }

        /// <summary>
        /// 计算机检测相关配置
        /// </summary>
        public ComputerConfig comConfig { get; set; }
        /// <summary>
        /// VOS摄像头配置
        /// </summary>
        public List<VOSCamera> vosCameraList { get; set; }
        /// <summary>
        /// This single note starts null, while the preExamNotes list below starts empty.
        /// </summary>
        public PreExamNote preExamNote { get; set; }
        /// <summary>
        /// 考前须知
        /// </summary>
        public List<PreExamNote> preExamNotes { get; set; } = new List<PreExamNote>();

        /// <summary>
        /// 配置信息
        /// </summary>
        public List<ConfigInfo> configInfoList { get; set; } = new List<ConfigInfo>();

        /// <summary>
        /// Unlike the other members, this is a public field rather than a property.
        /// System.Text.Json skips it unless IncludeFields is on; Json.NET includes it.
        /// </summary>
        public List<SingleUserConfig> singleUserConfiguration = new List<SingleUserConfig>();
    }

    /// <summary>
    /// 负载均衡
    /// </summary>
    public class ots_tab_config_school_balancingOTSServer
    {
        /// <summary>
        /// All four members are ints that default to 0. The on/off switch isBalancingOTSServer is
        /// an int, not a bool, so test it by value.
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 学校ID
        /// </summary>
        public int schoolId { get; set; }
        /// <summary>
        /// 是否启用负载均衡
        /// </summary>
        public int isBalancingOTSServer { get; set; }
        /// <summary>
        /// 负载组数
        /// </summary>
        public int userGroupCount { get; set; }
    }

    /// <summary>
    /// api服务
    /// </summary>
    public class OTSHostItem
    {
        /// <summary>
        /// Api服务器IP
        /// </summary>
        public string otsHost { get; set; }

        /// <summary>
        /// 负载组
        /// </summary>
        public string BalancingGroup { get; set; }
    }

    /// <summary>
    /// 加密密钥
    /// </summary>
    public class EncryptionItem
    {
        /// <summary>
        /// These are four key strings with no defaults. The EncryptionItem that ConfigModel creates
        /// for OTSKeys therefore holds four nulls until they are filled.
        /// </summary>
        public string C2S_C_PublicKey { get; set; }
        public string C2S_S_PrivateKey { get; set; }
        public string S2C_C_PrivateKey { get; set; }
        public string S2C_S_PublicKey { get; set; }
    }

    /// <summary>
    /// Api服务器
    /// </summary>
    public class ApiItem
    {
        /// <summary>
        /// The five text members have no default, so any left unset is null.
        /// </summary>
        public string host { get; set; }
        public string code { get; set; }
        public string API { get; set; }
        public string APIInfo { get; set; }
        public string ApiUrl { get; set; }
        /// <summary>
        /// 加密
        /// </summary>
        public bool isCipher { get; set; }
        /// <summary>
        /// This defaults to false, as isCipher does.
        /// </summary>
        public bool isReLoad { get; set; }
    }

    /// <summary>
    /// 进程配置
    /// </summary>
    public class ProcessItem
    {
        /// <summary>
        /// 进程关健字
        /// </summary>
        public string ProcessKey { get; set; }

        /// <summary>
        /// 进程名称
        /// </summary>
        public string ProcessKeyName { get; set; }

        /// <summary>
        /// 进程类型分类
        /// </summary>
        public int ProcessType { get; set; }
    }

    /// <summary>
    /// 信号服务 
    /// </summary>
    public class VOSItem
    {
        /// <summary>
        /// 服务器配置
        /// </summary>
        public string VOSKey { get; set; }
    }

    /// <summary>
    /// filterType and deviceType default to 0, which their own comments list as valid values. An
    /// item that was never set therefore looks the same as one set to 0.
    /// </summary>
    public class VOSCamera
    {
        /// <summary>
        /// 多媒体过滤服务
        /// </summary>
        public string vosCameraKey { get; set; }

        /// <summary>
        /// 0;1;2 
        /// </summary>
        public int filterType { get; set; }

        /// <summary>
        /// 0:扩展设置器 1:系统设备
        /// </summary>
        public int deviceType { get; set; }
    }

    /// <summary>
    /// 学校信息
    /// </summary>
    public class SchoolInfo
    {
        /// <summary>
        /// schoolCode
        /// </summary>
        public string schoolCode { get; set; }

        /// <summary>
        /// schooleName
        /// </summary>
        public string schooleName { get; set; }

        /// <summary>
        /// 学校Logo
        /// </summary>
        public string schooleLogo { get; set; }

        /// <summary>
        /// 授权信息
        /// </summary>
        public string authorizeInfo { get; set; }
    }

    /// <summary>
    /// 单点登录数据
    /// </summary>
    public class ots_tab_config_school_singleLogin
    {
        /// <summary>
        /// id and schoolId read as 0 when absent. IsSingleLogin below is int?, so it stays null
        /// instead.
        /// </summary>
        public int id { get; set; }

        /// <summary>
        /// 学校编号
        /// </summary>
        public int schoolId { get; set; }

        /// <summary>
        /// 是否开启单一职位登录
        /// </summary>
        public int? IsSingleLogin { get; set; }

        /// <summary>
        /// No unit or range is fixed here, and both this and wrestCount default to 0.
        /// </summary>
        public int heartbeatTime { get; set; }
        public int wrestCount { get; set; }
    }

    /// <summary>
    /// 登录类型
    /// </summary>
    public class LoginType
    {
        /// <summary>
        ///单一登录标志码 
        /// </summary>
        public string loginType { get; set; } = "";
    }

    /// <summary>
    /// 计算机检测相关配置
    /// </summary>
    public class ComputerConfig
    {
        /// <summary>
        /// 允许CPU最大频率
        /// </summary>
        public int cpuMaxFrequency { get; set; }

        /// <summary>
        /// 计算机物理内存
        /// </summary>
        public int physicalMemory { get; set; }

        /// <summary>
        /// 计算机当前最度内存
        /// </summary>
        public int availableMemory { get; set; }

        /// <summary>
        /// 允许CPU最大使用率
        /// </summary>
        public int cpuMaxUtilization { get; set; }

        /// <summary>
        /// 允许最大发帧率
        /// </summary>
        public int maxFrameRate { get; set; }

        /// <summary>
        /// 允许CPU最小频率
        /// </summary>
        public int cpuMinFrequency { get; set; }

        /// <summary>
        /// 允许CPU最小使用率
        /// </summary>
        public int cpuMinUtilization { get; set; }

        /// <summary>
        /// 允许最小发帧率
        /// </summary>
        public int minFrameRate { get; set; }
    }

    /// <summary>
    /// 考前须知
    /// </summary>
    public class PreExamNote
    {
        /// <summary>
        /// 学校编号
        /// </summary>
        public int schoolId { get; set; }

        /// <summary>
        /// 考生须知
        /// </summary>
        public string examNote { get; set; }

        /// <summary>
        /// 考生须知是否显示
        /// </summary>
        public bool isShow { get; set; }

        /// <summary>
        /// 是否打开倒计时按钮
        /// </summary>
        public bool isOpenTime { get; set; }

        /// <summary>
        /// 考前须知倒计时时间(秒)
        /// </summary>
        public int noteTimer { get; set; }

        /// <summary>
        /// 提示类型
        /// </summary>
        public int? type { get; set; }

        /// <summary>
        /// 人工核验页面（委属学校端部分学校无须知）
        /// </summary>
        public string tipTitle { get; set; }

        /// <summary>
        /// 按钮提示信息
        /// </summary>
        public string buttonText { get; set; }

        /// <summary>
        /// This note carries both the numeric schoolId and this text code. Nothing here checks that
        /// they match.
        /// </summary>
        public string schoolCode { get; set; }
    }

    /// <summary>
    /// 配置信息
    /// </summary>
    public class ConfigInfo
    {
        /// <summary>
        /// 配置关键字
        /// </summary>
        public string configKey { get; set; }
        /// <summary>
        /// 配置值
        /// </summary>
        public string configValue { get; set; }
        /// <summary>
        /// Like configKey and configValue, this starts null.
        /// </summary>
        public string configDesc { get; set; }
    }

    /// <summary>
    /// 检测项
    /// </summary>
    public class CheckItemInfo
    {

        /// <summary>
        /// 检测状态图像
        /// </summary>
        public Bitmap checkStateIcon { get; set; }

        /// <summary>
        /// 检测图像
        /// </summary>
        public Bitmap checkIcon { get; set; }

        /// <summary>
        /// 检测名称
        /// </summary>
        public string checkName { get; set; }

        /// <summary>
        /// 检测状态
        /// </summary>
        public EnumCheckState checkState { get; set; }

        /// <summary>
        /// 错误信息
        /// </summary>
        public string checkErrorMsg { get; set; }

        /// <summary>
        /// 错误类型
        /// </summary>
        public int errorType { get; set; }

        /// <summary>
        /// 检测的详细
        /// </summary>
        public List<CheckDetial> checkDetialList { get; set; } = new List<CheckDetial>();

        /// <summary>
        /// 检测标题
        /// </summary>
        public string checkTitle { get; set; }

        /// <summary>
        /// 显示排序
        /// </summary>
        public int orderBy { get; set; }
    }

    /// <summary>
    /// 检测项
    /// </summary>
    public class CheckComputerEntity
    {
        /// <summary>
        /// 检测名称
        /// </summary>
        public string checkName { get; set; }

        /// <summary>
        /// 用户名
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// 发生时间
        /// </summary>
        public string OccerTime { get; set; }

        /// <summary>
        /// 原因
        /// </summary>
        public string Reason { get; set; }

        /// <summary>
        /// 错误类型
        /// </summary>
        public int errorType { get; set; }

        /// <summary>
        /// 显示排序
        /// </summary>
        public int orderBy { get; set; }

        /// <summary>
        /// 检测状态
        /// </summary>
        public EnumCheckState CheckState { get; set; }

        /// <summary>
        /// 显示项目
        /// </summary>
        public bool isShow { get; set; } = true;

        /// <summary>
        /// 检查详细
        /// </summary>
        public List<CheckDetial> checkDetialList { get; set; } = new List<CheckDetial>();
    }

    /// <summary>
    /// PC安全检测详细信息
    /// </summary>
    public class CheckDetial
    {
        /// <summary>
        /// 显示名称
        /// </summary>
        public string checkName { get; set; }

        /// <summary>
        /// 描述信息
        /// </summary>
        public string des { get; set; }

        /// <summary>
        /// 描述信息-web终端专用
        /// </summary>
        public string webdes { get; set; }

        /// <summary>
        /// 进程key.
        /// </summary>
        public string processKeyName { get; set; }
    }

    /// <summary>
    /// 菜单功能模型
    /// </summary>
    public class MenuFunModel
    {
        /// <summary>
        /// 缴费
        /// </summary>
        public bool isOpenPay { get; set; }

        /// <summary>
        /// 消息
        /// </summary>
        public bool isOpenMessage { get; set; }
    }

    /// <summary>
    /// 消息登录参数模型
    /// </summary>
    public class ImLiveModel
    {
        /// <summary>
        /// PC ID
        /// </summary>
        public string userPCInfoMD5 { get; set; }

        /// <summary>
        /// 学校code
        /// </summary>
        public string SchoolCode { get; set; }

        /// <summary>
        /// 用户名
        /// </summary>
        public string userName { get; set; }
    }

    /// <summary>
    /// JS调用消息应用
    /// </summary>
    public class OtsMessageFunModel
    {
        /// <summary>
        /// 是否进入消息界面
        /// </summary>
        public string go { get; set; }

        /// <summary>
        /// 获取的消息数据
        /// </summary>
        public string msg { get; set; }
    }

    /// <summary>
    /// Service调用返回参数
    /// </summary>
    public class ServiceReturnModel
    {
        /// <summary>
        /// path, fileBody, extension and fileMd5 have no defaults. Nothing here checks fileMd5
        /// against fileBody.
        /// </summary>
        public string path { get; set; }

        public byte[] fileBody { get; set; }

        public string extension { get; set; }

        public string fileMd5 { get; set; }

        /// <summary>
        /// 是否正确
        /// </summary>
        public bool isOk { get; set; }

        /// <summary>
        /// 错误信息
        /// </summary>
        public string errorMessage { get; set; }
    }
}
