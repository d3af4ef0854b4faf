// 服务器替身（stand-in）之管理服务器：代替 OTS 客户端管理服务（{host}/api/{API}），
// 请求是 ManageRequestData 的 JSON（null 已被换成 ''），RSA 参数用管理密钥对解密；应答 {State, ReMsg, ReData}，ReData 用同一密钥对加密。
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using JaltaVio.OTSClient.Model.Api.ManageService;
using JaltaVio.OTSClient.Model.App.AppModel;
using JaltaVio.OTSClient.Model.App.AppModel.UnifiedVersion;
using JaltaVio.OTSClient.Model.SQLite.appLogDB;
using JaltaVio.OTSClient.Utils;

namespace JaltaVio.OTSClient.StandInServer
{
    static class ManageApi
    {
        /// <summary>单点登录：学校|用户 → 当前登录的机器；被别处登录挤掉的机器</summary>
        static readonly Dictionary<string, string> loginMachine = new Dictionary<string, string>();
        static readonly HashSet<string> displaced = new HashSet<string>();
        static readonly HashSet<string> majorLogMd5 = new HashSet<string>();
        static readonly Dictionary<string, int> updateCounts = new Dictionary<string, int>();
        static readonly Dictionary<string, JObject> faceChecks = new Dictionary<string, JObject>();
        static readonly Dictionary<Guid, JObject> uploads = new Dictionary<Guid, JObject>();
        static int logRows;

        public static void Handle(Ctx c, string api)
        {
            int state = 1;
            string msg = "ok";
            object re = null;
            try
            {
                var req = JObject.Parse(c.Body.Length == 0 ? "{}" : c.BodyText);
                lock (Store.Lock) re = Answer(api.TrimEnd('/').ToLowerInvariant(), (string)req["SchoolCode"] ?? "", (string)req["Finger"] ?? "", req["ParamData"], ref state, ref msg);
            }
            catch (Exception ex)
            {
                state = -1;
                msg = ex.Message;
                re = null;
            }
            c.Note = "State=" + state + (state == 1 ? "" : " " + msg);
            string cipher = Rsa.Encrypt(Store.Key("manage"), JsonConvert.SerializeObject(re));
            c.Json(new JObject { ["State"] = state, ["ReMsg"] = msg, ["ReData"] = cipher });
        }

        static string Dec(JToken p)
        {
            return Rsa.Decrypt(Store.Key("manage"), (string)p);
        }

        static T DecObj<T>(JToken p)
        {
            return JsonConvert.DeserializeObject<T>(Dec(p));
        }

        static object Fail(ref int state, ref string msg, string why)
        {
            state = -1;
            msg = why;
            return null;
        }

        static object Answer(string api, string schoolCode, string finger, JToken param, ref int state, ref string msg)
        {
            switch (api)
            {
                case "/config/getconfigdata":
                    {
                        var school = Store.School(Dec(param));
                        return school == null ? Fail(ref state, ref msg, "学校代码不存在") : Config(school);
                    }
                case "/config/getservertimestamp":
                    return ((long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString();
                case "/config/getserverhostlistjson":
                    {
                        var school = Store.School((string)param);
                        return school == null ? Fail(ref state, ref msg, "学校代码不存在") : new ServerHostListModel { ServerHostList = HostList(school) };
                    }
                case "/config/getunifiedversiondatalist":
                    return SchoolList();
                case "/config/checkschoolcode":
                    return Store.School((string)param) != null;
                case "/config/getupdatepath":
                    {
                        var ver = Versions((string)param, null).FirstOrDefault();
                        return ver == null ? Fail(ref state, ref msg, "没有可用的版本") : ver.updatePath;
                    }
                case "/config/setupdatecount":
                    return Count("school|" + (string)param);
                case "/config/getsingleuserconfigurationbyusername":
                    {
                        var info = DecObj<UserLoginInfoModel>(param);
                        var user = Store.User(info.schoolCode, info.userName);
                        var dic = new Dictionary<string, string>();
                        if (user?["userConfig"] is JObject uc)
                            foreach (var p in uc.Properties()) dic[p.Name] = Store.Text(p.Value);
                        return dic;
                    }
                case "/versionapi/getupdatepathv2":
                    {
                        var p = param.ToObject<VerGetUpdatePathRequest>();
                        return Versions(p.tenantCode, p.appIdentity).Take(2).ToList();
                    }
                case "/versionapi/getschoolverinfo":
                    {
                        var p = param.ToObject<VerGetUpdatePathRequest>();
                        var school = Store.School(p.tenantCode);
                        if (school == null) return Fail(ref state, ref msg, "学校代码不存在");
                        return new SchoolVerInfoModel
                        {
                            schoolCode = (string)school["schoolCode"],
                            schoolName = (string)school["schoolName"],
                            schoolDesc = (string)school["desc"],
                            schoolLogo = string.Format("Files/{0}/Logo/logo.png", ((string)school["schoolCode"]).ToLower()),
                            //学校当前的版本：有两条更新路径时是旧的一条（另一条是可选的新版本）
                            version = Versions(p.tenantCode, p.appIdentity).Take(2).Select(v => v.version).LastOrDefault()
                        };
                    }
                case "/versionapi/updatecountup":
                    {
                        var p = param.ToObject<CountUpUpdateParam>();
                        return Count("ver|" + p.AppVersionManageID);
                    }
                case "/log/savealllogdata":
                    {
                        //学校不存在时不收：0 行，客户端留着本地日志
                        if (Store.School(schoolCode) == null) { Fail(ref state, ref msg, "学校代码不存在"); return 0; }
                        string json = Unzip((string)param);
                        var all = JsonConvert.DeserializeObject<AllLogInfo>(json);
                        int rows = (all.LogInfo?.Count ?? 0) + (all.cameraInfo?.Count ?? 0);
                        logRows += rows;
                        Store.AppendLine("all-log.jsonl", new { time = DateTime.Now, schoolCode, finger, rows, log = JToken.Parse(json) });
                        msg = "收到日志 " + rows + " 行，累计 " + logRows + " 行";
                        return rows;
                    }
                case "/log/savelogininfo":
                    {
                        var info = DecObj<LoginUserPCInfo>(param);
                        return SingleLogin(info.SchoolCode ?? schoolCode, info.userName, info.userPCInfoMD5 ?? finger, true);
                    }
                case "/singlelogin/imlive":
                    {
                        var info = DecObj<ImLiveModel>(param);
                        return SingleLogin(info.SchoolCode ?? schoolCode, info.userName, info.userPCInfoMD5 ?? finger, false);
                    }
                case "/log/getishavelogmd5":
                    {
                        var p = DecObj<LogRecordParamModel>(param);
                        return majorLogMd5.Contains(p.LogInfoMd5 ?? "") ? "TRUE" : "FALSE";
                    }
                case "/log/savemajorloginfo":
                    {
                        var p = DecObj<LogMajorInfoParamModel>(param);
                        majorLogMd5.Add(p.LogMd5 ?? SecurityHelper.GetStrMD5(p.LogInfo));
                        Store.AppendLine("major-log.jsonl", new { time = DateTime.Now, p.LogMd5, p.Level, p.LogType, p.LogInfo });
                        return majorLogMd5.Count;
                    }
                case "/operationclient/getoperationclientconfigdata":
                    {
                        var p = DecObj<OperationClientParamModel>(param);
                        var now = DateTime.Now;
                        return Store.Array("operationOrders").OfType<JObject>()
                            .Where(o => Store.Eq(o["schoolCode"], p.schoolCode) && ((string)o["userName"] == "*" || Store.Eq(o["userName"], p.userName)))
                            .Select(o => new { o, issued = Store.Started.AddSeconds((int?)o["afterSeconds"] ?? 0) })
                            .Where(x => x.issued > p.startTime && x.issued <= now && now < x.issued.AddSeconds((int?)x.o["validSeconds"] ?? 3600))
                            .Select(x => new OperationClientModel { serverLogId = (int)x.o["serverLogId"], type = (OperationTypeEnum)(int)x.o["type"], cutOffTime = x.issued.AddSeconds((int?)x.o["validSeconds"] ?? 3600) })
                            .ToList();
                    }
                case "/facecheck/createcheckdata":
                    {
                        var user = DecObj<FaceCheckUserData>(param);
                        var data = new CheckKeyData { checkKey = Guid.NewGuid().ToString("N"), checkId = Store.NewId("FC"), qrState = enumQrState.Qr未扫描, checkTime = DateTime.Now };
                        faceChecks[data.checkKey] = new JObject { ["data"] = JObject.FromObject(data), ["user"] = JObject.FromObject(user) };
                        return data;
                    }
                case "/facecheck/getcheckdata":
                    {
                        string key = JsonConvert.DeserializeObject<string>(Dec(param));
                        JObject fc;
                        if (!faceChecks.TryGetValue(key ?? "", out fc)) return Fail(ref state, ref msg, "检查Key不存在");
                        var data = fc["data"].ToObject<CheckKeyData>();
                        data.checkCount++;
                        if (data.qrState == enumQrState.Qr未扫描 && (DateTime.Now - data.checkTime).TotalMinutes > 5)
                        {
                            data.qrState = enumQrState.Qr当前Key超时;
                            data.newCheckKey = Guid.NewGuid().ToString("N");
                            var renewed = new CheckKeyData { checkKey = data.newCheckKey, checkId = data.checkId, qrState = enumQrState.Qr未扫描, checkTime = DateTime.Now };
                            faceChecks[data.newCheckKey] = new JObject { ["data"] = JObject.FromObject(renewed), ["user"] = fc["user"] };
                        }
                        fc["data"] = JObject.FromObject(data);
                        return data;
                    }
                case "/uploadfiletoots/createid":
                    {
                        var p = DecObj<UploadFileToOTSModel>(param);
                        var id = Guid.NewGuid();
                        uploads[id] = new JObject { ["userId"] = p.userId, ["tenant"] = p.tenant, ["url"] = null };
                        return id;
                    }
                case "/uploadfiletoots/getfileurl":
                    {
                        var p = DecObj<UploadFileToOTSModel>(param);
                        JObject up;
                        if (!uploads.TryGetValue(p.uploadId, out up) || !Store.Eq(up["userId"], p.userId)) return Fail(ref state, ref msg, "上传标识不存在");
                        return up["url"].Type == JTokenType.Null ? Fail(ref state, ref msg, "文件尚未上传") : (string)up["url"];
                    }
                default:
                    return Fail(ref state, ref msg, "未知接口 " + api);
            }
        }

        /// <summary>
        /// 手机一侧：扫描人脸考勤二维码（GET 记为已扫描，POST 一张照片则与该生基础照片比对）；按上传标识上传图片
        /// </summary>
        public static void Phone(Ctx c, string lp)
        {
            lock (Store.Lock)
            {
                if (lp.StartsWith("/api/facecheck/qrafterscan"))
                {
                    JObject fc;
                    if (!faceChecks.TryGetValue(c.P("checkKey") ?? "", out fc)) { c.Note = "检查Key不存在"; c.Text("检查Key不存在", 404); return; }
                    var data = fc["data"].ToObject<CheckKeyData>();
                    data.qrState = enumQrState.Qr已扫描;
                    byte[] photo = c.Body.Length == 0 ? null : c.P64("imageStr") != null ? Store.FromBase64(c.P64("imageStr")) : c.Body;
                    if (photo != null)
                    {
                        var user = Store.User((string)fc["user"]["schoolCode"], (string)fc["user"]["userName"]);
                        double rate;
                        byte[] face = Store.UserFace(user);
                        data.qrState = face != null && Store.SameFace(photo, face, out rate) ? enumQrState.Check手机活体检测通过 : enumQrState.Check手机活体检测不通过;
                    }
                    fc["data"] = JObject.FromObject(data);
                    c.Note = data.qrState.ToString();
                    c.Text("<html><body>" + data.qrState + "</body></html>", 200, "text/html; charset=utf-8");
                }
                else
                {
                    Guid id;
                    JObject up;
                    if (!Guid.TryParse(c.P("uploadId") ?? "", out id) || !uploads.TryGetValue(id, out up)) { c.Note = "上传标识不存在"; c.Text("上传标识不存在", 404); return; }
                    byte[] file = c.P64("imageStr") != null ? Store.FromBase64(c.P64("imageStr")) : c.Body;
                    up["url"] = Store.Url(Store.Save("phone", id.ToString("N") + "." + (string.IsNullOrEmpty(c.P("extName")) ? "png" : c.P("extName")), file));
                    c.Note = (string)up["url"];
                    c.Json(new { status = 1, error = "", data = new { filePathUploaded = (string)up["url"] } });
                }
            }
        }

        static int Count(string key)
        {
            int n;
            updateCounts.TryGetValue(key, out n);
            return updateCounts[key] = n + 1;
        }

        /// <summary>
        /// 单点登录：后登录的机器成为当前机器；被挤掉的机器下一次 SaveLoginInfo 或 Imlive 得到 3（已在别处登录）
        /// </summary>
        static int SingleLogin(string school, string user, string machine, bool isLogin)
        {
            string key = (school + "|" + user).ToLower();
            string current;
            loginMachine.TryGetValue(key, out current);
            if (displaced.Remove(key + "|" + machine)) return 3;
            if (isLogin)
            {
                if (current != null && current != machine) displaced.Add(key + "|" + current);
                loginMachine[key] = machine;
                return 1;
            }
            return current == null || current == machine ? 1 : 3;
        }

        static string HostList(JObject school)
        {
            return Store.Text(school["serverHostList"] ?? Store.Data["serverHostList"]);
        }

        static ConfigModel Config(JObject school)
        {
            var config = Store.Data["config"];
            string c2s = Store.Key("c2s"), s2c = Store.Key("s2c");
            var single = school["singleLogin"] ?? new JObject();
            var balancing = school["balancing"] ?? new JObject();
            var model = new ConfigModel
            {
                OTSApiHost = Store.BaseUrl + "/ots/",
                OTSApiHostList = new List<OTSHostItem> { new OTSHostItem { otsHost = Store.BaseUrl + "/ots/", BalancingGroup = string.Join(",", Enumerable.Range(0, Math.Max(1, (int?)balancing["userGroupCount"] ?? 1))) } },
                KillProcess = config["killProcess"].ToObject<List<ProcessItem>>(),
                VOSList = config["vosList"].ToObject<List<VOSItem>>(),
                vosCameraList = config["vosCameraList"].ToObject<List<VOSCamera>>(),
                comConfig = config["comConfig"].ToObject<ComputerConfig>(),
                balancingOTSServer = new ots_tab_config_school_balancingOTSServer { id = (int)school["schoolId"], schoolId = (int)school["schoolId"], isBalancingOTSServer = (int?)balancing["isBalancingOTSServer"] ?? 0, userGroupCount = (int?)balancing["userGroupCount"] ?? 0 },
                OTSKeys = new EncryptionItem { C2S_C_PublicKey = Store.PublicOf(c2s), S2C_C_PrivateKey = s2c, S2C_S_PublicKey = Store.PublicOf(s2c) },
                singleLoginConfig = new ots_tab_config_school_singleLogin { id = (int)school["schoolId"], schoolId = (int)school["schoolId"], IsSingleLogin = (int?)single["IsSingleLogin"] ?? 0, heartbeatTime = (int?)single["heartbeatTime"] ?? 60, wrestCount = (int?)single["wrestCount"] ?? 3 },
                schoolinfo = new SchoolInfo { schoolCode = (string)school["schoolCode"], schooleName = (string)school["schoolName"], schooleLogo = Store.Url((string)school["logo"]), authorizeInfo = (string)school["authorizeInfo"] },
                loginType = new LoginType { loginType = (string)school["loginType"] ?? "" },
                preExamNote = Note(school["preExamNote"], school),
                preExamNotes = (school["preExamNotes"] as JArray ?? new JArray()).Select(n => Note(n, school)).ToList(),
                configInfoList = Store.ConfigInfo(school).Select(p => new ConfigInfo { configKey = p.Key, configValue = p.Value }).ToList()
            };
            return model;
        }

        static PreExamNote Note(JToken t, JObject school)
        {
            var note = t == null ? new PreExamNote { examNote = "" } : t.ToObject<PreExamNote>();
            note.schoolId = (int)school["schoolId"];
            note.schoolCode = (string)school["schoolCode"];
            return note;
        }

        /// <summary>学校列表、拼音与首字母索引、Logo 的 Base64</summary>
        static UnifiedVersionData SchoolList()
        {
            var data = new UnifiedVersionData();
            foreach (JObject s in Store.Array("schools").OfType<JObject>())
            {
                string code = (string)s["schoolCode"], name = (string)s["schoolName"], pinyin = (string)s["pinyin"] ?? "";
                string logo = Store.LocalPath((string)s["logo"]);
                data.schoolList.Add(new SelectSchoolModel
                {
                    schoolId = (int)s["schoolId"],
                    schoolCode = code,
                    schoolName = name,
                    schoolLogo = Store.Url((string)s["logo"]),
                    authorizeInfo = (string)s["authorizeInfo"],
                    imgBase64 = logo != null && File.Exists(logo) ? Convert.ToBase64String(File.ReadAllBytes(logo)) : ""
                });
                data.schoolPinYin[code] = pinyin;
                //关键字(名称、拼音、拼音首字母) → 学校编号：客户端按输入包含的关键字筛选学校编号
                string letters = string.Concat(name.Select(c => StringHelper.GetFirstSpellCode(c.ToString())));
                foreach (string key in new[] { name, pinyin, letters })
                {
                    if (!data.keywordDic.ContainsKey(key)) data.keywordDic[key] = new List<string>();
                    data.keywordDic[key].Add(code);
                }
            }
            return data;
        }

        /// <summary>学校可用的版本，新的在前；更新地址指向替身上该版本目录的清单</summary>
        static IEnumerable<VerGetUpdatePathResult> Versions(string tenant, string appIdentity)
        {
            return Store.Array("versions").OfType<JObject>()
                .Where(v => Store.Eq(v["tenant"], tenant) && ((bool?)v["isUse"] ?? true)
                    && (string.IsNullOrEmpty((string)v["appIdentity"]) || appIdentity == null || Store.Eq(v["appIdentity"], appIdentity)))
                .OrderByDescending(v => (int)v["AppVersionManageID"])
                .Select(v => new VerGetUpdatePathResult
                {
                    AppVersionManageID = (int)v["AppVersionManageID"],
                    version = (string)v["version"],
                    appIdentity = string.IsNullOrEmpty((string)v["appIdentity"]) ? appIdentity : (string)v["appIdentity"],
                    forcedUpdate = (bool?)v["forcedUpdate"] ?? false,
                    isUse = true,
                    tenant = (string)v["tenant"],
                    VersionType = (int?)v["VersionType"] ?? 1,
                    updatePath = Store.BaseUrl + "/Upload/" + (string)v["folder"] + "/AutoupdateService.json"
                });
        }

        static string Unzip(string base64)
        {
            using (var gz = new GZipStream(new MemoryStream(Convert.FromBase64String(base64)), CompressionMode.Decompress))
            using (var reader = new StreamReader(gz, Encoding.UTF8))
                return reader.ReadToEnd();
        }
    }
}
