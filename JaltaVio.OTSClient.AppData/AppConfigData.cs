/*
 * Holds process-wide client configuration in static properties: school and app identity, update
 * and setup server addresses, OTS server host lists and the chosen host, startup parameters,
 * face-detection and face-extraction settings, and school login and balancing configs. Nothing
 * here loads or checks values; each property is read and written directly, and most start empty,
 * zero or with a fixed default.
 */
using JaltaVio.OTSClient.Model.App;
using JaltaVio.OTSClient.Model.App.AppModel;
using System;
using System.Collections.Generic;

namespace JaltaVio.OTSClient.AppData
{
    public static class AppConfigData
    {
        /// <summary>
        /// Two base URLs are held in one comma-separated string, so splitting on commas yields two
        /// entries, each ending in a slash.
        /// </summary>
        public const string defaultServerHostList = "http://exam-host.example/,https://exam-host-2.example/";
        /// <summary>
        /// 学校编码
        /// </summary>
        public static string schoolCode { get; set; }
        /// <summary>
        /// 是否从升级工具启动
        /// </summary>
        public static bool IsUpdate { get; set; } = true;
        /// <summary>
        /// 父进程id
        /// </summary>
        public static int pId { get; set; }
        /// <summary>
        /// app目录
        /// </summary>
        public static string appDir { get; set; }
        /// <summary>
        /// 升级服务器地址
        /// </summary>
        public static string updateServerUrl { get; set; }
        /// <summary>
        /// app的HTTP服务地址
        /// </summary>
        public static string updateHost { get; set; }
        /// <summary>
        /// 安装服务的http服务器地址
        /// </summary>
        public static string setupHost { get; set; }
        public static string appIdentity { get; set; }
        /// <summary>
        /// Zero until a port is assigned.
        /// </summary>
        public static int appHttpPort { get; set; } = 0;
        /// <summary>
        /// ots用的随机文件 path
        /// </summary>
        public static string randOTSClientServerHostKeyPath { get; set; } = "OTSClientData\\ServiceHostKey.ots";
        /// <summary>
        /// 选线ots服务器返回的host列表
        /// </summary>
        public static List<string> otsClientServerHostList { get; set; } = new List<string>();
        /// <summary>
        ///本地ots服务器Host列表
        /// </summary>
        public static List<string> otsClientLocalServerHostList { get; set; } = new List<string>();
        /// <summary>
        /// 线路id
        /// </summary>
        public static int serviceId { get; set; } = 0;
        /// <summary>
        /// ots的服务器host
        /// </summary>
        public static string otsClientServerHost { get; set; } = "";
        /// <summary>
        /// 临时ots的服务器host
        /// </summary>
        public static string tempOtsClientServerHost { get; set; } = "";
        /// <summary>
        /// 应用程序版本
        /// </summary>
        public static string appVersion { get; set; } = "Ver Error";
        /// <summary>
        /// ots客户端编号
        /// </summary>
        public static string appCode { get; set; } = "OTSClient";
        public static string markName { get; set; } = "N";
        /// <summary>
        /// 客户端启动参数
        /// </summary>
        public static ClientStartParmModel ClientStartParm { get; set; } = new ClientStartParmModel();
        public static JaltaVio.OTSClient.Model.App.MemoryFileModel.OTS_FaceDetectConfigModel FaceDetectConfig { get; set; } = new JaltaVio.OTSClient.Model.App.MemoryFileModel.OTS_FaceDetectConfigModel();
        /// <summary>
        /// Both of these stay null until assigned, unlike the other config objects, so readers need
        /// a null check.
        /// </summary>
        public static ots_tab_config_school_singleLogin singleLoginConfig { get; set; } = null;
        public static ots_tab_config_school_balancingOTSServer balancingOTSServer { get; set; } = null;
        public static JaltaVio.OTSClient.Model.App.MemoryFileModel.OTS_FaceExtractConfigModel faceExtractConfigAppModel { get; set; } = new JaltaVio.OTSClient.Model.App.MemoryFileModel.OTS_FaceExtractConfigModel();
        /// <summary>
        /// 全局时间
        /// </summary>
        public static DateTime globalDateTime { get; set; } = DateTime.Now;

        /// <summary>
        /// Holds DateTime.MinValue until assigned.
        /// </summary>
        public static DateTime programStartTime { get; set; }
    }
}
