// 服务器替身（stand-in）之考试（OTS）服务器：代替 {OTSApiHost}（= {host}/ots/）下的考试接口。
// 请求是表单（ToUriParam 的参数），登录后靠会话 Cookie 识别考生，没有会话的调用得到“未经授权”；
// 应答 {status, error, data}，加密接口的 data 是 {result: RSA 密文}（OTSKeys 的 S2C 公钥加密），答案用 C2S 私钥解密。
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using JaltaVio.OTSClient.Model.Api.OTSService;
using JaltaVio.OTSClient.Model.Api.OTSService.Payment;
using JaltaVio.OTSClient.Model.App.AppModel.OIM;
using JaltaVio.OTSClient.Utils;

namespace JaltaVio.OTSClient.StandInServer
{
    static class ExamApi
    {
        const string CookieName = "OTSSESSIONID";

        class Session
        {
            public string Id, School, UserName, CheckCode, CorpuscleCode;
            public bool LoggedIn;
        }

        static readonly Dictionary<string, Session> sessions = new Dictionary<string, Session>();
        static readonly Dictionary<string, int> failTimes = new Dictionary<string, int>();
        public static readonly HashSet<string> SourceIds = new HashSet<string>();
        static readonly Dictionary<string, JObject> orders = new Dictionary<string, JObject>();
        static readonly Dictionary<string, string> signatures = new Dictionary<string, string>();
        /// <summary>手机端打开过鹰眼监控页的房间号</summary>
        public static readonly HashSet<string> OeeRooms = new HashSet<string>();
        /// <summary>已经 PUT 上来的视频与比对图（文件名）</summary>
        public static readonly HashSet<string> Uploaded = new HashSet<string>();

        public static void Handle(Ctx c, string path)
        {
            string p = path.ToLowerInvariant().TrimEnd('/');
            lock (Store.Lock)
            {
                if (p == "/check.html") { c.Text("ok"); return; }
                if (p == "/checkcode") { CheckCode(c); return; }
                if (p == "/auth/ots") { c.Json(c.Query["sso"] != null ? SsoUpload(c) : Login(c)); return; }
                if (p == "/commitment") { PhoneSignature(c); return; }
                Session s = Current(c);
                if (s == null || !s.LoggedIn)
                {
                    c.Note = "未经授权";
                    c.Json(Plain(0, "未经授权", null));
                    return;
                }
                JObject result = Answer(c, s, p);
                c.Note = s.UserName + " status=" + result["status"] + ((string)result["error"] == "" ? "" : " " + result["error"]);
                c.Json(result, result["status"].Type == JTokenType.Null ? 404 : 200);
            }
        }

        static JObject Answer(Ctx c, Session s, string p)
        {
            JObject user = Store.User(s.School, s.UserName);
            switch (p)
            {
                case "/app/ots/public/clientchecklogin":
                    return Plain(1, "", LoginData(user, c.P("arrangementId")));
                case "/app/ots/public/userfpsettings":
                    return Plain(1, "", (Store.Data["config"]?["fpSettings"] as JArray ?? new JArray()).OfType<JObject>().Select(f => new ResultUserFPSettings
                    {
                        id = (string)f["id"], name = (string)f["name"], page = (string)f["page"], type = (string)f["type"], level = (int?)f["level"] ?? 1,
                        realName = (string)user["realName"], uesrName = s.UserName, userId = (string)user["id"], tenant = s.School, children = new List<ResultUserFPSettings>()
                    }).ToList());
                case "/app/ots/public/getstudentsimpleinformation":
                    {
                        var u = Store.Array("users").OfType<JObject>().FirstOrDefault(x => Store.Eq(x["schoolCode"], s.School) && Store.Eq(x["id"], c.P("studentId"))) ?? user;
                        return Cipher(new ParamsStudentSimpleInformation
                        {
                            id = (string)u["id"], name = (string)u["name"], realName = (string)u["realName"], certificateCode = (string)u["certificateCode"],
                            sex = (int?)u["sex"] ?? 0, birthday = (string)u["birthday"], mobile = (string)u["mobile"], email = (string)u["email"], userFaceImageUrl = Store.Url((string)u["faceImage"])
                        });
                    }
                case "/app/ots/testactivity/queryactivitytypelistbystudentidandcoursecodebyclient":
                    {
                        var list = Arrangements(s, user, c.P("arrangementIds"));
                        return Cipher(new ResultQueryActivityTypeListByStudentIdAndCourseCode
                        {
                            userid = (string)user["id"],
                            realname = (string)user["realName"],
                            nofinished = list.Count(a => !Finished(s, a)),
                            total = list.Count,
                            ActivityTypes = list.GroupBy(a => (string)a["typeId"]).Select(g =>
                            {
                                var t = Store.ById("activityTypes", g.Key) ?? new JObject();
                                return new ResultQueryActivityTypeListByStudentIdAndCourseCode_ActivityTypes
                                {
                                    id = g.Key, activityTypeName = (string)t["activityTypeName"], displayImg = (string)t["displayImg"], isMockTestType = (int?)t["isMockTestType"] ?? 0,
                                    totalcnt = g.Count().ToString(), needcnt = g.Count(a => !Finished(s, a)).ToString(), takePhotoInTest = g.Any(a => (bool?)a["takePhotoInTest"] ?? false) ? 1 : 0
                                };
                            }).ToList()
                        });
                    }
                case "/app/ots/testactivity/querystudentarrangementlistbytypeidandcoursecodebyclient":
                    return Cipher(ArrangementList(c, s, user));
                case "/app/ots/testactivity/activityarrangementqualificationtestbyclient":
                    {
                        var a = Store.ById("arrangements", c.P("arrangementId"));
                        return Cipher(new
                        {
                            answerPaperFlag = Flag(s, user, a),
                            takePhotoInTest = (bool?)a?["takePhotoInTest"] ?? false,
                            faceCorpuscleInTest = (bool?)a?["faceCorpuscleInTest"] ?? false,
                            paperDisplayForm = (int?)a?["paperDisplayForm"] ?? 0
                        });
                    }
                case "/app/ots/testactivity/startanswerpaperbyclient":
                    return Start(c, s, user, false);
                case "/app/ots/testactivity/startanswerpaperwithphotobyclient":
                    return Start(c, s, user, true);
                case "/app/ots/public/resetanswerpaperstarttimebyclient":
                    {
                        var rec = Record(s, c.P("answerPaperId"));
                        if (rec == null) return Plain(-1, "答卷记录不存在", null);
                        ApplyCommands(rec);
                        if (rec.Open && !rec.TempSaved) rec.StartTime = DateTime.Now;
                        return Cipher(new ResultResetAnswerPaperStartTime { agreeByUser = c.P("agreeByUser") == "True", answerPaperId = rec.Id, useTime = UseTime(rec), nowTime = Now() });
                    }
                case "/app/ots/testactivity/tempsaveanswerpaperbyclient":
                    {
                        var rec = Record(s, c.P("answerPaperRecordId"));
                        if (rec == null) return Plain(-1, "答卷记录不存在", null);
                        ApplyCommands(rec);
                        var a = Store.ById("arrangements", rec.ArrangementId);
                        if (rec.Open)
                        {
                            rec.Answers = AnswerList(c.P("paperAnswerResult"));
                            rec.TempSaved = true;
                        }
                        return Cipher(new
                        {
                            currentTenant = s.School, useTime = UseTime(rec).ToString(), delayTime = "0", paperTime = ((int?)a["paperTime"] ?? 0).ToString(),
                            photoInPocessTest = rec.InProcessPhotos, successFlag = rec.Open ? "true" : "forciblysubmitted"
                        });
                    }
                case "/app/ots/testactivity/submitanswerpaperbyclient":
                    {
                        var rec = Record(s, c.P("answerPaperRecordId"));
                        if (rec == null) return Plain(-1, "答卷记录不存在", null);
                        ApplyCommands(rec);
                        bool valid = rec.Open;
                        if (valid)
                        {
                            rec.Answers = AnswerList(c.P("paperAnswerResult"));
                            rec.Score = Score(rec);
                            rec.Status = "submitted";
                            rec.SubmitTime = DateTime.Now;
                        }
                        return Cipher(new ResultSubmitAnswerPaper
                        {
                            answerPaperRecordId = rec.Id, currentScore = (float)rec.Score, returnAchievement = true, success = "true", validSubmit = valid,
                            userTime = UseTime(rec), resourcePackageId = (string)user["resourcePackageId"], sourceIp = c.Http.Request.RemoteEndPoint.Address.ToString(), useDeviceType = c.P("useDeviceType")
                        });
                    }
                case "/app/ots/testactivity/queryanswerpaperdetailsbyclient":
                    {
                        var rec = Record(s, c.P("answerPaperRecordId"));
                        if (rec == null) return Plain(-1, "答卷记录不存在", null);
                        ApplyCommands(rec);
                        return rec.Open ? Plain(-1, "答卷尚未提交", null) : Cipher(Details(rec, user));
                    }
                case "/app/ots/testactivity/queryarrangementstatisticsstudentlistbyclient":
                    return Cipher(Statistics(c.P("arrangementid"), s, user));
                case "/app/ots/correction/querycorrectiontypebyconditionbyclient":
                    {
                        var types = Store.Array("correctionTypes").OfType<JObject>().Select(t => new ResultQueryCorrectionTypeByCondition_type
                        {
                            id = (string)t["id"], name = (string)t["name"], remark = (string)t["remark"], status = 1, createdate = Store.Started.ToString("yyyy-MM-dd HH:mm:ss")
                        }).ToList();
                        return Cipher(new ResultQueryCorrectionTypeByCondition { total = types.Count, types = types });
                    }
                case "/app/ots/public/facecomparebyclient":
                    return FaceCheck(s, user, c.P("answerPaperId"), c.P("type"), c.P64("imageStr"), c.P("extName"), null);
                case "/app/ots/public/getcorpusclecodebyclient":
                    s.CorpuscleCode = Store.RandomDigits(4);
                    return Cipher(new { corpuscleCode = s.CorpuscleCode });
                case "/app/ots/public/facecorpusclebyclient":
                    {
                        string sourceId = c.P("sourceId"), video = c.P64("videoStr");
                        if (!string.IsNullOrEmpty(video)) Store.Save("video", Store.NewId("V") + ".mp4", Store.FromBase64(video));
                        else if (string.IsNullOrEmpty(sourceId) || !Uploaded.Contains(sourceId + ".mp4")) return Plain(-1, "活体检测视频未上传", null);
                        if (!string.IsNullOrEmpty(c.P("corpuscleCode")) && c.P("corpuscleCode") != s.CorpuscleCode) return Plain(-1, "活体检测验证码不正确", null);
                        string checkImage = string.IsNullOrEmpty(sourceId) ? null : Store.LocalPath("/store/upload/" + sourceId + ".jpg");
                        return FaceCheck(s, user, c.P("answerPaperId"), c.P("type"), c.P64("imageStr"), c.P("extName"), checkImage != null && File.Exists(checkImage) ? File.ReadAllBytes(checkImage) : null);
                    }
                case "/app/ots/public/getfacecorpusclefilebyclient":
                case "/app/ots/public/getfacecomparefilebyclient":
                    {
                        string id = Guid.NewGuid().ToString("N");
                        SourceIds.Add(id);
                        return Cipher(new ResultFaceCorpuscleFile
                        {
                            sourceId = id, contentType = "video/mp4", url = Store.BaseUrl + "/store/upload/" + id + ".mp4",
                            checkContentType = "image/jpeg", checkUrl = Store.BaseUrl + "/store/upload/" + id + ".jpg"
                        });
                    }
                case "/app/ots/public/uploadimagebyclient":
                    {
                        var file = c.FilePart("Filedata");
                        if (file == null || file.Item2.Length == 0) return Plain(-1, "没有收到文件", null);
                        return Plain(1, "", new filePathUpload { filePathUploaded = Store.Save("images", Store.NewId("I") + Path.GetExtension(file.Item1), file.Item2) });
                    }
                case "/app/ots/public/checkuserstatus":
                    return Plain(1, "", new OeeCheckStateResultModel { succeeded = OeeRooms.Contains(c.P("roomNo") ?? "") });
                case "/app/ots/payment/getpaymentqr":
                    {
                        var order = NewOrder(s, user, (c.P("arrangementIds") ?? "").Split(','));
                        decimal fee = (decimal)order["fee"];
                        return Plain(1, "", new ResultQrPaymentBill
                        {
                            succeeded = fee > 0, paymentMethod = "weixin", payCenterOrderNo = (string)order["no"], fee = fee.ToString("0.00"),
                            QrURL = Store.BaseUrl + "/ots/pay/" + order["no"], errorMsg = fee > 0 ? null : "没有需要缴费的考试"
                        });
                    }
                case "/app/ots/payment/getpaymentresult":
                    {
                        JObject order;
                        bool found = orders.TryGetValue(c.P("payCenterOrderNo") ?? "", out order);
                        return Plain(1, "", new ResultPaymentOrder { succeeded = false, payType = "weixin", message = found ? "未支付" : "订单不存在" });
                    }
                case "/app/ots/payment/getpaymentbill":
                    {
                        var order = NewOrder(s, user, (c.P("arrangementIds") ?? "").Split(','));
                        return Plain(1, "", new ResultGetPaymentBill { payCenterGateway = Store.BaseUrl + "/ots/pay", merchantNo = "STANDIN", content = JsonConvert.SerializeObject(order), cdata = (string)order["no"] });
                    }
                case "/app/ots/payment/isexistpaymenttestactivity":
                    return Plain(1, "", new ResultIsExistPaymentTestActivity { succeeded = false });
                case "/app/ots/payment/querystudentpaymenttestactivitybyconditions":
                    {
                        var list = Arrangements(s, user, c.P("arrangementIds")).Where(a => ((decimal?)a["fee"] ?? 0) > 0
                            && (string.IsNullOrEmpty(c.P("activityTypeId")) || Store.Eq(a["typeId"], c.P("activityTypeId")))
                            && (string.IsNullOrEmpty(c.P("fulltext")) || ((string)a["name"]).Contains(c.P("fulltext")))).ToList();
                        return Plain(1, "", new ResultQueryStudentPaymentTestActivityByConditions
                        {
                            total = list.Count,
                            arrangements = list.Select(a => new ArrangementsItem
                            {
                                arrangementId = (string)a["id"], arrangementName = (string)a["name"], activityTypeId = (string)a["typeId"], activityTypeName = (string)Store.ById("activityTypes", (string)a["typeId"])?["activityTypeName"],
                                fee = (double)a["fee"], startTime = (string)a["startTime"], endTime = (string)a["endTime"], paperTime = (int?)a["paperTime"] ?? 0,
                                answerTime = ((int?)a["paperTime"] ?? 0) + "分钟", alreadyexamcnt = Records(s, (string)a["id"]).Count(r => !r.Open)
                            }).ToList()
                        });
                    }
                case "/app/ots/payment/querystudentpaymentbillbyconditions":
                    return Plain(1, "", new ResultQueryStudentPaymentBillByConditions { total = 0, payments = new List<PaymentsItem>() });
                case "/app/ots/testactivity/getstudentcommitmentsignatureqrcode":
                    {
                        string url = string.Format("{0}/ots/commitment?tenant={1}&user={2}&arrangementId={3}&method={4}", Store.BaseUrl, s.School, s.UserName, c.P("arrangementId"), c.P("signatureMethod"));
                        return Plain(1, "", new { qrUrl = url, qrImage = QRHelper.encoding(url), signatureMethod = c.P("signatureMethod") });
                    }
                case "/app/ots/testactivity/savestudentcommitmentsignature":
                    {
                        byte[] image = Store.FromBase64(c.P64("imageStr"));
                        if (image.Length == 0) return Plain(-1, "签名图片为空", null);
                        string key = (s.School + "|" + s.UserName + "|" + c.P("arrangementId")).ToLower();
                        signatures[key] = Store.Save("signature", Store.NewId("SG") + "." + Ext(c.P("extName"), "png"), image);
                        return Plain(1, "", new { saved = true, filePath = signatures[key] });
                    }
                case "/app/ots/testactivity/checkstudentcommitmentsignature":
                    {
                        string file;
                        bool signed = signatures.TryGetValue((s.School + "|" + s.UserName + "|" + c.P("arrangementId")).ToLower(), out file);
                        return Plain(1, signed ? "" : "尚未签署承诺书", new { signed, filePath = file });
                    }
                case "/app/ots/testactivity/savesrcontent":
                    {
                        var rec = Record(s, c.P("answerPaperRecordId"));
                        byte[] sound = Store.FromBase64(c.P64("streamStr"));
                        if (rec == null || sound.Length == 0) return Plain(-1, rec == null ? "答卷记录不存在" : "录音为空", null);
                        string q = c.P("questionId") ?? "";
                        int times = Increase(rec.SoundTimes, q);
                        string file = Store.Save("sound", rec.Id + "_" + q + "_" + times + "." + Ext(c.P("extName"), "mp3"), sound);
                        return Plain(1, "", new OTSSaveSrContentReModel
                        {
                            arrangementId = rec.ArrangementId, Filedata = new Filedata { relativePath = file }, filePathUploaded = file, fileSize = sound.Length,
                            studentSoundRecordingQuestionAnswerTimes = times, successed = true
                        });
                    }
                case "/app/ots/testactivity/validatevideoandaudiotimes":
                    {
                        var rec = Record(s, c.P("answerPaperRecordId"));
                        if (rec == null) return Plain(-1, "答卷记录不存在", null);
                        string q = c.P("questionId") ?? "";
                        int limit = (int?)Questions(Store.ById("papers", (string)Store.ById("arrangements", rec.ArrangementId)["paperId"])).FirstOrDefault(x => Store.Eq(x["id"], q))?["playTimes"] ?? 0;
                        int used;
                        rec.PlayTimes.TryGetValue(q, out used);
                        bool canPlay = limit == 0 || used < limit;
                        if (canPlay) used = Increase(rec.PlayTimes, q);
                        return Plain(1, canPlay ? "" : "播放次数已用完", new { questionId = q, videoAndAudioPlaybackTimes = used, limit, canPlay });
                    }
                default:
                    return new JObject { ["status"] = null, ["error"] = "未知接口 " + p, ["data"] = null };
            }
        }

        #region 应答
        static JObject Plain(int status, string error, object data)
        {
            return new JObject { ["status"] = status, ["error"] = error ?? "", ["data"] = data == null ? null : JToken.FromObject(data) };
        }

        /// <summary>加密接口：data = {result: 用 S2C 公钥加密的 JSON}</summary>
        static JObject Cipher(object data)
        {
            return Plain(1, "", new { result = Rsa.Encrypt(Store.PublicOf(Store.Key("s2c")), JsonConvert.SerializeObject(data)) });
        }

        static string Now()
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }
        #endregion

        #region 登录与会话
        static Session Current(Ctx c)
        {
            Session s;
            string id = c.Cookie(CookieName) ?? c.P("st");
            return id != null && sessions.TryGetValue(id, out s) ? s : null;
        }

        static Session NewSession(Ctx c)
        {
            var s = new Session { Id = Guid.NewGuid().ToString("N") };
            sessions[s.Id] = s;
            c.Http.Response.AppendHeader("Set-Cookie", CookieName + "=" + s.Id + "; Path=/");
            return s;
        }

        /// <summary>验证码图片：4 位数字存进会话</summary>
        static void CheckCode(Ctx c)
        {
            var s = Current(c) ?? NewSession(c);
            s.CheckCode = Store.RandomDigits(4);
            using (var bmp = new Bitmap(80, 30))
            using (var g = Graphics.FromImage(bmp))
            using (var ms = new MemoryStream())
            {
                g.Clear(Color.White);
                g.DrawString(s.CheckCode, new Font(FontFamily.GenericMonospace, 16, FontStyle.Bold), Brushes.DarkBlue, 4, 3);
                bmp.Save(ms, ImageFormat.Png);
                c.Note = "验证码";
                c.Send(200, ms.ToArray(), "image/png");
            }
        }

        /// <summary>
        /// 登录：密码可以是明文、MD5（小写）或 C2S 公钥加密的密文（rsa 方式），与数据里的密码比对
        /// </summary>
        static JObject Login(Ctx c)
        {
            string tenant = c.P("tenant"), name = c.P("name") ?? "", pass = (c.P("pass") ?? "").Trim();
            var user = Store.User(tenant, name);
            string key = (tenant + "|" + name).ToLower();
            int fails;
            failTimes.TryGetValue(key, out fails);
            Session s = Current(c);
            string reason = null;
            if (user == null) reason = "用户名或密码错误";
            else if (c.P("needCheckCode") == "1" && (s == null || !string.Equals(s.CheckCode, c.P("checkCode"), StringComparison.OrdinalIgnoreCase))) reason = "验证码错误";
            else if (!PasswordMatches((string)user["password"], pass) && !PasswordMatches((string)user["password"], pass.Replace(' ', '+'))) reason = "用户名或密码错误";
            if (reason != null)
            {
                failTimes[key] = ++fails;
                c.Note = name + " 登录失败：" + reason;
                return Plain(1, "", new ResultOTSUserLogin { reason = reason, succeeded = false, name = name, failtimes = fails.ToString() });
            }
            failTimes.Remove(key);
            if (s == null) s = NewSession(c);
            else c.Http.Response.AppendHeader("Set-Cookie", CookieName + "=" + s.Id + "; Path=/");
            s.School = (string)user["schoolCode"];
            s.UserName = (string)user["name"];
            s.LoggedIn = true;
            c.Note = name + " 登录成功";
            return Plain(1, "", LoginData(user, null));
        }

        static bool PasswordMatches(string password, string sent)
        {
            if (sent == password || sent == SecurityHelper.GetStrMD5(password).ToLower()) return true;
            try
            {
                return Rsa.Decrypt(Store.Key("c2s"), sent) == password;
            }
            catch
            {
                return false;
            }
        }

        static ResultOTSUserLogin LoginData(JObject user, string onlyArrangement)
        {
            return new ResultOTSUserLogin
            {
                reason = "loginSuccess", succeeded = true, role = "student", failtimes = "0",
                id = (string)user["id"], name = (string)user["name"], realName = (string)user["realName"], certificateCode = (string)user["certificateCode"],
                userFaceImageUrl = Store.Url((string)user["faceImage"]), resourcePackageId = (string)user["resourcePackageId"],
                checkType = (string)user["checkType"], testCount = (string)user["testCount"],
                arrangementIds = (user["arrangements"] as JArray ?? new JArray()).Select(a => Store.ById("arrangements", (string)a)).Where(a => a != null)
                    .Where(a => string.IsNullOrEmpty(onlyArrangement) || Store.Eq(a["id"], onlyArrangement))
                    .Select(a => new arrangementIdItme { arrangementId = (string)a["id"], checkType = (int?)a["checkType"] ?? 0, examOrderCode = (string)a["examOrderCode"] }).ToList()
            };
        }

        /// <summary>
        /// UploadFileToOTS 的单点登录上传：st = md5(userId + role + timestamp + action + key)，key 取 ssoKeys 里该租户的
        /// </summary>
        static JObject SsoUpload(Ctx c)
        {
            string tenant = c.Query["tenant"] ?? "", action = c.Query["action"] ?? "";
            var keys = Store.Data["ssoKeys"] as JObject ?? new JObject();
            string key = (string)(keys[tenant] ?? keys["*"]) ?? "";
            string st = SecurityHelper.GetStrMD5(c.Query["userId"] + c.Query["role"] + c.Query["timestamp"] + action + key).ToLower();
            if (!string.Equals(st, c.Query["st"], StringComparison.OrdinalIgnoreCase)) { c.Note = "单点登录签名不正确"; return Plain(0, "未经授权", null); }
            if (!string.Equals(action, "uploadImageByClient", StringComparison.OrdinalIgnoreCase)) return Plain(-1, "未知操作 " + action, null);
            byte[] file = Store.FromBase64(c.P64("imageStr") ?? c.P64("streamStr"));
            if (file.Length == 0) return Plain(-1, "没有收到文件", null);
            string path = Store.Save("images", Store.NewId("U") + "." + Ext(c.P("extName"), "png"), file);
            c.Note = "上传 " + path;
            return Plain(1, "", new filePathUpload { filePathUploaded = path });
        }
        #endregion

        /// <summary>手机一侧：扫承诺书二维码打开的签名页，POST imageStr 即存为该考生此安排的签名</summary>
        static void PhoneSignature(Ctx c)
        {
            string key = (c.P("tenant") + "|" + c.P("user") + "|" + c.P("arrangementId")).ToLower();
            byte[] image = c.Method == "POST" ? Store.FromBase64(c.P64("imageStr")) : new byte[0];
            if (image.Length > 0) signatures[key] = Store.Save("signature", Store.NewId("SG") + "." + Ext(c.P("extName"), "png"), image);
            c.Note = image.Length > 0 ? "手机签名 " + signatures[key] : "签名页";
            c.Text("<html><body>" + (image.Length > 0 ? "签名已保存" : "请在此签名（POST imageStr）") + "</body></html>", 200, "text/html; charset=utf-8");
        }

        #region 考试安排与答卷
        /// <summary>考生可见的考试安排（可按逗号分隔的安排号筛选）</summary>
        static List<JObject> Arrangements(Session s, JObject user, string ids)
        {
            var filter = (ids ?? "").Split(',').Where(x => x.Trim() != "").Select(x => x.Trim()).ToList();
            return (user["arrangements"] as JArray ?? new JArray()).Select(a => Store.ById("arrangements", (string)a))
                .Where(a => a != null && (filter.Count == 0 || filter.Any(f => Store.Eq(a["id"], f)))).ToList();
        }

        static IEnumerable<AnswerRecord> Records(Session s, string arrangementId)
        {
            return Store.Records.Where(r => r.School == s.School && r.UserName == s.UserName && (arrangementId == null || r.ArrangementId == arrangementId));
        }

        static AnswerRecord Record(Session s, string id)
        {
            return Records(s, null).FirstOrDefault(r => r.Id == id);
        }

        static bool Finished(Session s, JObject a)
        {
            return Records(s, (string)a["id"]).Any(r => !r.Open);
        }

        static int UseTime(AnswerRecord rec)
        {
            return (int)((rec.SubmitTime ?? DateTime.Now) - rec.StartTime).TotalSeconds;
        }

        /// <summary>到时间的系统命令（SubmitAnswerPaper）把答卷强制收走</summary>
        static void ApplyCommands(AnswerRecord rec)
        {
            if (rec.Open && Store.DueCommands(rec, DateTime.Now).Any(m => Store.Eq(m["command"], "SubmitAnswerPaper")))
            {
                rec.Status = "forciblysubmitted";
                rec.SubmitTime = DateTime.Now;
                rec.Score = Score(rec);
            }
        }

        /// <summary>
        /// 能否作答：0 可以；1 次数用完；2 未开始；3 已结束；4 无权参加；9 已停用
        /// </summary>
        static int Flag(Session s, JObject user, JObject a)
        {
            if (a == null || !(user["arrangements"] as JArray ?? new JArray()).Any(x => Store.Eq(x, (string)a["id"]))) return 4;
            if ((bool?)a["disabled"] ?? false) return 9;
            var now = DateTime.Now;
            if (now < Store.Time(a["startTime"], DateTime.MinValue)) return 2;
            if (now > Store.Time(a["endTime"], DateTime.MaxValue)) return 3;
            var records = Records(s, (string)a["id"]).ToList();
            records.ForEach(ApplyCommands);
            int times = (int?)a["answerTimes"] ?? 0;
            if (!records.Any(r => r.Open) && times > 0 && records.Count >= times) return 1;
            return 0;
        }

        /// <summary>
        /// 开始作答：没有进行中的答卷就新建一条（记下开始时间），否则返回原来那条及其已保存的答案
        /// </summary>
        static JObject Start(Ctx c, Session s, JObject user, bool withPhoto)
        {
            var a = Store.ById("arrangements", c.P("arrangementId"));
            int flag = Flag(s, user, a);
            if (flag == 0 && ((decimal?)a["fee"] ?? 0) > 0) flag = 12;
            if (flag != 0) return Cipher(new { answerPaperFlag = flag, arrangementId = c.P("arrangementId") });
            var rec = Records(s, (string)a["id"]).FirstOrDefault(r => r.Open);
            if (rec == null)
            {
                rec = new AnswerRecord { Id = Store.NewId("R"), ArrangementId = (string)a["id"], School = s.School, UserName = s.UserName, StartTime = DateTime.Now };
                Store.Records.Add(rec);
            }
            var paper = Store.ById("papers", (string)a["paperId"]);
            var data = JObject.FromObject(new ResultStartAnswerPaper
            {
                arrangementId = rec.ArrangementId, arrangementName = (string)a["name"], title = (string)a["name"], role = "student", tenant = s.School,
                studentTestActivityScoreId = "S" + user["id"] + "_" + a["id"], subjectId = (string)a["paperId"], answerPaperRecordId = rec.Id,
                takePhotoInTest = (bool?)a["takePhotoInTest"] ?? false, minimumCommitTime = (int?)a["minimumCommitTime"] ?? 0, useTime = UseTime(rec),
                tempSaveAnswerTime = (int?)a["tempSaveAnswerTime"] ?? 60, tempSaveAnswer = true, timeLimitEnabled = (bool?)a["timeLimitEnabled"] ?? true,
                startTime = rec.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), paperTime = (int?)a["paperTime"] ?? 0, resourcePackageId = (string)user["resourcePackageId"],
                userFaceImageUrl = Store.Url((string)user["faceImage"]), currentStatus = rec.Status, startPaperResponse = true, viewStructure = true,
                takePhotoInMinimumCommitTime = (int?)a["takePhotoInMinimumCommitTime"] ?? 0
            });
            data["answerPaperFlag"] = 0;
            data["paper"] = Paper(paper, rec);
            data["delayPapersAutoGradePolicy"] = "false";
            data["canNotEnterOverTimes"] = "0";
            data["soundRecordingQuestionAnswerTimes"] = JsonConvert.SerializeObject(rec.SoundTimes);
            data["videoAndAudioPlaybackTimes"] = JsonConvert.SerializeObject(rec.PlayTimes);
            if (withPhoto)
            {
                data["photoBeginTest"] = ((bool?)a["photoBeginTest"] ?? false) && rec.BeginPhotoOk == 0;
                data["photoEndTest"] = (bool?)a["photoEndTest"] ?? false;
                data["photoBeginAboveThreeTimes"] = rec.BeginPhotoOk == 0 && rec.BeginPhotoFail >= 3;
                data["autoPhotoTimes"] = (int?)a["autoPhotoTimes"] ?? 0;
                data["photoInPocessTest"] = rec.InProcessPhotos;
            }
            c.Note = "答卷 " + rec.Id;
            return Cipher(data);
        }

        static IEnumerable<JObject> Questions(JObject paper)
        {
            return (paper?["sections"] as JArray ?? new JArray()).SelectMany(sec => (sec["questions"] as JArray ?? new JArray()).OfType<JObject>())
                .SelectMany(q => new[] { q }.Concat((q["subQuestions"] as JArray ?? new JArray()).OfType<JObject>()));
        }

        /// <summary>试卷结构（不含答案），answerRecord.content 是这条答卷已保存的答案</summary>
        static JObject Paper(JObject paper, AnswerRecord rec)
        {
            var sections = new JArray();
            int seq = 0;
            foreach (JObject sec in paper["sections"])
            {
                var questions = (JArray)sec["questions"];
                sections.Add(new JObject
                {
                    ["id"] = sec["id"], ["name"] = sec["name"], ["sequence"] = ++seq, ["level"] = 1, ["totalquestion"] = questions.Count,
                    ["totalscore"] = questions.Sum(q => (decimal)q["score"]).ToString(), ["comment"] = "",
                    ["paperQuestionList"] = new JArray(questions.OfType<JObject>().Select((q, i) => Question(q, i + 1, rec)))
                });
            }
            return new JObject
            {
                ["name"] = paper["name"], ["number"] = paper["id"], ["score"] = Questions(paper).Where(q => q["subQuestions"] == null).Sum(q => (decimal)q["score"]),
                ["judgementmode"] = 1, ["showTotalScore"] = true, ["showEachScore"] = true, ["showQuestionCount"] = true, ["psOutputDto"] = sections
            };
        }

        static JObject Question(JObject q, int sequence, AnswerRecord rec)
        {
            var saved = FindAnswer(rec.Answers, (string)q["id"]);
            var o = new JObject
            {
                ["questionId"] = q["id"], ["sequence"] = sequence, ["sequenceNumber"] = sequence.ToString(), ["stem"] = q["stem"], ["score"] = q["score"],
                ["answerMode"] = q["answerMode"], ["questiontypename"] = q["typeName"], ["judgmentMode"] = 1,
                ["answerArea"] = new JArray(new JObject { ["optionList"] = new JArray((q["options"] as JArray ?? new JArray()).Select((op, i) => new JObject { ["id"] = op["id"], ["content"] = op["content"], ["sequence"] = i + 1 })) }),
                ["answerRecord"] = new JObject { ["content"] = saved == null ? null : ParseContent((string)saved["content"]) }
            };
            if (q["subQuestions"] is JArray subs)
            {
                var subRec = new AnswerRecord { Answers = saved?["subQuestionAnswerList"] as JArray ?? new JArray() };
                o["subqustionList"] = new JArray(subs.OfType<JObject>().Select((sq, i) => Question(sq, i + 1, subRec)));
            }
            return o;
        }

        static JObject FindAnswer(JArray answers, string questionId)
        {
            return answers.OfType<JObject>().FirstOrDefault(x => Store.Eq(x["questionId"], questionId));
        }

        static JToken ParseContent(string content)
        {
            try { return JToken.Parse(content); }
            catch { return content; }
        }

        /// <summary>paperAnswerResult：C2S 私钥解密后的 {questionAnswerList: [...]}</summary>
        static JArray AnswerList(string cipher)
        {
            var token = JToken.Parse(Rsa.Decrypt(Store.Key("c2s"), (cipher ?? "").Replace(' ', '+')));
            if (token.Type == JTokenType.String) token = JToken.Parse((string)token);
            return token["questionAnswerList"] as JArray ?? new JArray();
        }

        /// <summary>答案规整：数组排序后用逗号连接，字符串去空白</summary>
        static string Normalize(JToken t)
        {
            if (t == null || t.Type == JTokenType.Null) return "";
            if (t.Type == JTokenType.String)
            {
                string s = ((string)t).Trim();
                return s.StartsWith("[") || s.StartsWith("\"") ? Normalize(ParseContent(s)) : s;
            }
            if (t is JArray arr) return string.Join(",", arr.Select(Normalize).OrderBy(x => x));
            return t.ToString(Formatting.None);
        }

        static decimal QuestionScore(JObject q, JArray answers, out bool correct)
        {
            correct = false;
            var saved = FindAnswer(answers, (string)q["id"]);
            if (q["subQuestions"] is JArray subs)
            {
                decimal sum = 0;
                bool all = true;
                foreach (JObject sq in subs.OfType<JObject>())
                {
                    bool ok;
                    sum += QuestionScore(sq, saved?["subQuestionAnswerList"] as JArray ?? new JArray(), out ok);
                    all &= ok;
                }
                correct = all;
                return sum;
            }
            if (saved == null || q["answer"] == null) return 0;
            correct = Normalize(saved["content"]) == Normalize(q["answer"]);
            return correct ? (decimal)q["score"] : 0;
        }

        static decimal Score(AnswerRecord rec)
        {
            var paper = Store.ById("papers", (string)Store.ById("arrangements", rec.ArrangementId)["paperId"]);
            bool ok;
            return (paper["sections"] as JArray).SelectMany(sec => sec["questions"].OfType<JObject>()).Sum(q => QuestionScore(q, rec.Answers, out ok));
        }

        static ResultQueryAnswerPaperDetails Details(AnswerRecord rec, JObject user)
        {
            var a = Store.ById("arrangements", rec.ArrangementId);
            var paper = Store.ById("papers", (string)a["paperId"]);
            int seq = 0;
            return new ResultQueryAnswerPaperDetails
            {
                answerPaperRecordId = rec.Id, arrangementid = rec.ArrangementId, arrangementname = (string)a["name"], title = (string)paper["name"], activityTypeId = (string)a["typeId"],
                achievement = (float)rec.Score, achievementType = (string)a["achievementType"], useTime = UseTime(rec), timelimitenable = true, tenant = rec.School,
                recordStatus = rec.Status, status = rec.Status, quesstarttime = rec.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), quessubmittime = rec.SubmitTime?.ToString("yyyy-MM-dd HH:mm:ss"),
                username = rec.UserName, realname = (string)user["realName"], showTotalScore = true, showEachScore = true, showQuestionCount = true, canViewAnswer = true, viewStructure = true,
                scorePercent = (float)(rec.Score / Math.Max(1, (decimal)Paper(paper, rec)["score"]) * 100),
                paperStructures = paper["sections"].OfType<JObject>().Select(sec => new ResultQueryAnswerPaperDetails_paperStructures
                {
                    id = (string)sec["id"], name = (string)sec["name"], sequence = ++seq, sequenceNumber = seq.ToString(), questionQuantity = sec["questions"].Count(),
                    score = (float)sec["questions"].Sum(q => (decimal)q["score"]),
                    questions = sec["questions"].OfType<JObject>().Select((q, i) => DetailQuestion(q, i + 1, rec.Answers)).ToList()
                }).ToList()
            };
        }

        static ResultQueryAnswerPaperDetails_paperStructures_questions DetailQuestion(JObject q, int sequence, JArray answers)
        {
            bool correct;
            var saved = FindAnswer(answers, (string)q["id"]);
            decimal got = QuestionScore(q, answers, out correct);
            var subs = q["subQuestions"] as JArray;
            return new ResultQueryAnswerPaperDetails_paperStructures_questions
            {
                id = (string)q["id"], stem = (string)q["stem"], sequenceinstructure = sequence, sequenceNumber = sequence.ToString(), number = sequence.ToString(),
                score = (float)q["score"], answerScore = (float)got, answerCorrect = correct, answerMode = (string)q["answerMode"], questionTypeName = (string)q["typeName"],
                answerContent = (string)saved?["content"], isleave = saved == null ? 1 : 0, answerStatus = saved == null ? 0 : 1,
                answer = q["answer"] == null ? null : new ResultQueryAnswerPaperDetails_paperStructures_questions_answer { id = Normalize(q["answer"]) },
                answerArea = new ResultStartAnswerPaper_paper_psOutputDto_paperQuestionList_answerArea
                {
                    optionList = (q["options"] as JArray ?? new JArray()).Select((op, i) => new ResultStartAnswerPaper_paper_psOutputDto_paperQuestionList_answerArea_optionList { id = (string)op["id"], content = (string)op["content"], sequence = i + 1 }).ToList()
                },
                subQuestions = subs?.OfType<JObject>().Select((sq, i) => DetailQuestion(sq, i + 1, saved?["subQuestionAnswerList"] as JArray ?? new JArray())).ToList()
            };
        }

        /// <summary>作答统计：该考生在此安排下的全部答卷</summary>
        static ResultQueryArrangementStatisticsStudentList Statistics(string arrangementId, Session s, JObject user)
        {
            var a = Store.ById("arrangements", arrangementId);
            var records = Records(s, arrangementId).OrderBy(r => r.StartTime).ToList();
            records.ForEach(ApplyCommands);
            var last = records.LastOrDefault();
            var students = new List<ResultQueryArrangementStatisticsStudentList_students>();
            if (last != null)
                students.Add(new ResultQueryArrangementStatisticsStudentList_students
                {
                    id = (string)user["id"], username = s.UserName, realname = (string)user["realName"], papername = (string)Store.ById("papers", (string)a?["paperId"])?["name"],
                    answercount = records.Count.ToString(), score = records.Where(r => !r.Open).Select(r => r.Score).DefaultIfEmpty(0).Max().ToString(),
                    lastscore = last.Open ? "" : last.Score.ToString(), starttime = last.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), submittime = last.SubmitTime?.ToString("yyyy-MM-dd HH:mm:ss"),
                    answertime = UseTime(last), answerstatus = last.Open ? "0" : "1", status = last.Status,
                    photos = new ResultQueryArrangementStatisticsStudentList_students_photos
                    {
                        basePhoto = Store.Url((string)user["faceImage"]),
                        beginPhoto = Photo(last.Photos.LastOrDefault(p => (string)p["type"] == "1")),
                        endPhoto = Photo(last.Photos.LastOrDefault(p => (string)p["type"] == "2")),
                        inProcessPhoto = last.Photos.Where(p => (string)p["type"] == "3").Select(Photo).ToList()
                    },
                    details = records.Select(r => new ResultQueryArrangementStatisticsStudentList_students_details
                    {
                        id = r.Id, starttime = r.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), submittime = r.SubmitTime?.ToString("yyyy-MM-dd HH:mm:ss"),
                        score = r.Open ? "" : r.Score.ToString(), canviewdetail = !r.Open, answerstatus = r.Open ? "0" : "1", status = r.Status
                    }).ToList()
                });
            return new ResultQueryArrangementStatisticsStudentList { arrangementid = arrangementId, arrangementname = (string)a?["name"], total = students.Count, viewPhotoRate = true, candelete = "false", students = students };
        }

        static ResultQueryArrangementStatisticsStudentList_students_photos_item Photo(JObject p)
        {
            return p == null ? null : new ResultQueryArrangementStatisticsStudentList_students_photos_item { date = (string)p["date"], photo = (string)p["photo"], rate = (float)p["rate"], isVerified = (int)p["isVerified"] };
        }

        static QueryStudentArrangementListByTypeIdAndCoursecodeModel ArrangementList(Ctx c, Session s, JObject user)
        {
            string typeId = c.P("activitytypeid"), fulltext = c.P("fulltext");
            int status, pageNo, pageSize;
            int.TryParse(c.P("status"), out status);
            int.TryParse(c.P("pageNo"), out pageNo);
            int.TryParse(c.P("pageSize"), out pageSize);
            var list = Arrangements(s, user, c.P("arrangementIds"))
                .Where(a => string.IsNullOrEmpty(typeId) || Store.Eq(a["typeId"], typeId))
                .Where(a => string.IsNullOrEmpty(fulltext) || ((string)a["name"]).Contains(fulltext) || ((string)a["courseName"] ?? "").Contains(fulltext))
                .Where(a => status == 0 || (status == 1) != Finished(s, a)).ToList();
            var type = Store.ById("activityTypes", typeId);
            var page = pageSize > 0 ? list.Skip(Math.Max(0, pageNo - 1) * pageSize).Take(pageSize) : list;
            return new QueryStudentArrangementListByTypeIdAndCoursecodeModel
            {
                total = list.Count, activitytypeid = typeId, activitytypename = (string)type?["activityTypeName"], nofinishcnt = list.Count(a => !Finished(s, a)).ToString(),
                ActivityArrangements = page.Select(a =>
                {
                    var records = Records(s, (string)a["id"]).ToList();
                    records.ForEach(ApplyCommands);
                    int times = (int?)a["answerTimes"] ?? 0, done = records.Count(r => !r.Open);
                    return new ActivityArrangementsItem
                    {
                        testactivityarrangementid = (string)a["id"], testactivityarrangementname = (string)a["name"], coursename = (string)a["courseName"], paperid = (string)a["paperId"],
                        starttime = (string)a["startTime"], endtime = (string)a["endTime"], paperTime = (int?)a["paperTime"] ?? 0, answertime = ((int?)a["paperTime"] ?? 0) + "分钟",
                        cnt = times.ToString(), needcnt = times.ToString(), alreadyexamcnt = done.ToString(), alreandycnt = done.ToString(), currentcnt = records.Count.ToString(),
                        answeragainflag = times == 0 || done < times ? "1" : "0", achievementtype = (string)a["achievementType"], status = Flag(s, user, a),
                        showStart = (Flag(s, user, a) == 0).ToString().ToLower(), submittime = records.LastOrDefault(r => !r.Open)?.SubmitTime?.ToString("yyyy-MM-dd HH:mm:ss"),
                        finalscore = records.Where(r => !r.Open).Select(r => r.Score).DefaultIfEmpty(0).Max().ToString(),
                        details = records.Select(r => new DetailsItem
                        {
                            id = r.Id, starttime = r.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), submittime = r.SubmitTime?.ToString("yyyy-MM-dd HH:mm:ss"), score = r.Open ? "" : r.Score.ToString(),
                            canviewdetail = (!r.Open).ToString().ToLower(), answerstatus = r.Open ? "0" : "1", status = r.Status
                        }).ToList()
                    };
                }).ToList()
            };
        }
        #endregion

        #region 人脸比对、缴费
        /// <summary>
        /// 人脸比对：照片（或活体检测时上传的比对图）与该生基础照片按 Store.SameFace 比较；type 1 开始、2 结束、3 考试中抽拍
        /// </summary>
        static JObject FaceCheck(Session s, JObject user, string recordId, string type, string imageStr, string extName, byte[] checkImage)
        {
            var rec = Record(s, recordId);
            byte[] photo = !string.IsNullOrEmpty(imageStr) ? Store.FromBase64(imageStr) : checkImage;
            byte[] face = Store.UserFace(user);
            if (photo == null || photo.Length == 0) return Plain(-1, "没有收到照片", null);
            if (face == null) return Plain(-1, "基础照片不存在", null);
            double rate;
            bool same = Store.SameFace(photo, face, out rate);
            string file = Store.Save("photos", Store.NewId("P") + "." + Ext(extName, "jpg"), photo);
            if (rec != null)
            {
                rec.Photos.Add(new JObject { ["type"] = type, ["date"] = Now(), ["photo"] = Store.Url(file), ["rate"] = Math.Round(rate, 3), ["isVerified"] = same ? 1 : 0 });
                if (type == "1") { if (same) rec.BeginPhotoOk++; else rec.BeginPhotoFail++; }
                else if (type == "2") { if (same) rec.EndPhotoOk++; else rec.EndPhotoFail++; }
                else if (type == "3" && same) rec.InProcessPhotos++;
            }
            if (!same) return Plain(-1, string.Format("照片与基础照片不一致（相似度 {0:0.00}）", rate), null);
            var a = rec == null ? null : Store.ById("arrangements", rec.ArrangementId);
            return Cipher(new ResultFaceCompare
            {
                answerPaperId = recordId, type = type, faceImage = Store.Url(file), nowTime = Now(), useTime = rec == null ? 0 : UseTime(rec),
                photoBeginTimes = rec == null ? 0 : rec.BeginPhotoOk + rec.BeginPhotoFail, photoEndTimes = rec == null ? 0 : rec.EndPhotoOk + rec.EndPhotoFail,
                photoBeginTest = rec != null && ((bool?)a["photoBeginTest"] ?? false) && rec.BeginPhotoOk == 0, photoEndTest = (bool?)a?["photoEndTest"] ?? false,
                photoBeginAboveThreeTimes = rec != null && rec.BeginPhotoOk == 0 && rec.BeginPhotoFail >= 3, autoPhotoTimes = (int?)a?["autoPhotoTimes"] ?? 0,
                photoInPocessTest = rec == null ? 0 : rec.InProcessPhotos
            });
        }

        /// <summary>缴费单：替身是不收钱的账单服务，所有账单都是未支付</summary>
        static JObject NewOrder(Session s, JObject user, IEnumerable<string> ids)
        {
            var list = Arrangements(s, user, string.Join(",", ids)).Where(a => ((decimal?)a["fee"] ?? 0) > 0).ToList();
            var order = new JObject
            {
                ["no"] = Store.NewId("PAY"), ["userName"] = s.UserName, ["arrangementIds"] = new JArray(list.Select(a => (string)a["id"])),
                ["fee"] = list.Sum(a => (decimal)a["fee"]), ["paid"] = false, ["createDate"] = Now()
            };
            orders[(string)order["no"]] = order;
            return order;
        }

        static string Ext(string ext, string dflt)
        {
            return string.IsNullOrEmpty(ext) ? dflt : ext.TrimStart('.');
        }

        static int Increase(Dictionary<string, int> counts, string key)
        {
            int n;
            counts.TryGetValue(key, out n);
            return counts[key] = n + 1;
        }
        #endregion
    }
}
