// 服务器替身（stand-in）的数据与状态：读入 data.json（学校、用户、考试、试卷、配置、消息、版本），
// 保存各台替身服务器在请求间记下的东西（答卷记录、登录状态、上传的文件、日志），以及人脸照片的比对规则。
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using JaltaVio.OTSClient.Utils;

namespace JaltaVio.OTSClient.StandInServer
{
    /// <summary>
    /// 一次作答（答卷记录）
    /// </summary>
    class AnswerRecord
    {
        public string Id, ArrangementId, School, UserName;
        public DateTime StartTime;
        public DateTime? SubmitTime;
        /// <summary>answering / submitted / forciblysubmitted</summary>
        public string Status = "answering";
        public bool TempSaved;
        public JArray Answers = new JArray();
        public decimal Score;
        public int BeginPhotoOk, BeginPhotoFail, EndPhotoOk, EndPhotoFail, InProcessPhotos;
        public List<JObject> Photos = new List<JObject>();
        public Dictionary<string, int> SoundTimes = new Dictionary<string, int>(), PlayTimes = new Dictionary<string, int>();
        public bool Open { get { return Status == "answering"; } }
    }

    static class Store
    {
        public static readonly object Lock = new object();
        public static JObject Data;
        public static string BaseUrl, DataDir, StoreDir;
        public static readonly DateTime Started = DateTime.Now;
        public static readonly List<AnswerRecord> Records = new List<AnswerRecord>();
        static readonly Random random = new Random();

        public static void Load(string dataFile, string baseUrl, string storeDir)
        {
            Data = JObject.Parse(File.ReadAllText(dataFile));
            DataDir = Path.GetDirectoryName(dataFile);
            BaseUrl = baseUrl;
            StoreDir = storeDir;
            Directory.CreateDirectory(StoreDir);
        }

        public static JArray Array(string name)
        {
            return Data[name] as JArray ?? new JArray();
        }

        public static bool Eq(JToken a, string b)
        {
            return a != null && string.Equals((string)a, b ?? "", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>数据里的 {host} 换成替身自己的地址</summary>
        public static string Text(JToken t)
        {
            return t == null || t.Type == JTokenType.Null ? null : ((string)t).Replace("{host}", BaseUrl);
        }

        public static JObject School(string code)
        {
            return Array("schools").OfType<JObject>().FirstOrDefault(s => Eq(s["schoolCode"], code));
        }

        public static JObject User(string school, string name)
        {
            return Array("users").OfType<JObject>().FirstOrDefault(u => Eq(u["schoolCode"], school) && Eq(u["name"], name));
        }

        public static JObject ById(string list, string id)
        {
            return Array(list).OfType<JObject>().FirstOrDefault(a => Eq(a["id"], id));
        }

        /// <summary>配置项：学校自己的优先，否则用公共的</summary>
        public static Dictionary<string, string> ConfigInfo(JObject school)
        {
            var dic = new Dictionary<string, string>();
            foreach (var src in new[] { Data["config"]?["configInfo"], school?["configInfo"] })
                if (src is JObject o)
                    foreach (var p in o.Properties()) dic[p.Name] = Text(p.Value);
            return dic;
        }

        public static string Url(string relative)
        {
            return relative == null ? null : BaseUrl + "/" + relative.TrimStart('/');
        }

        public static DateTime Time(JToken t, DateTime dflt)
        {
            DateTime d;
            return t != null && DateTime.TryParse((string)t, out d) ? d : dflt;
        }

        public static string NewId(string prefix)
        {
            lock (random) return prefix + DateTime.Now.ToString("yyMMddHHmmss") + random.Next(1000, 9999);
        }

        public static string RandomDigits(int n)
        {
            lock (random) return string.Concat(Enumerable.Range(0, n).Select(_ => random.Next(10)));
        }

        #region 密钥
        public static string Key(string name)
        {
            return (string)Data["keys"][name];
        }

        public static string PublicOf(string xmlKey)
        {
            using (var rsa = new RSACryptoServiceProvider())
            {
                rsa.FromXmlString(xmlKey);
                return rsa.ToXmlString(false);
            }
        }

        /// <summary>新的 RSAKeyValue 密钥对（完整 XML）</summary>
        public static string NewKey()
        {
            using (var rsa = new RSACryptoServiceProvider(1024)) return rsa.ToXmlString(true);
        }
        #endregion

        #region 文件
        /// <summary>data:image/...;base64, 前缀去掉，空格还原为 +</summary>
        public static byte[] FromBase64(string s)
        {
            if (string.IsNullOrEmpty(s)) return new byte[0];
            return Convert.FromBase64String(s.Substring(s.IndexOf(',') + 1).Replace(' ', '+').Trim());
        }

        /// <summary>存下收到的文件，返回它在替身上的相对地址（/store/...）</summary>
        public static string Save(string folder, string name, byte[] bytes)
        {
            name = Path.GetFileName(name);
            string dir = Path.Combine(StoreDir, folder);
            Directory.CreateDirectory(dir);
            File.WriteAllBytes(Path.Combine(dir, name), bytes);
            return "/store/" + folder + "/" + name;
        }

        /// <summary>替身上的文件：/store/... 是收到的，其余是数据目录里的</summary>
        public static string LocalPath(string relative)
        {
            if (string.IsNullOrEmpty(relative)) return null;
            relative = relative.Replace(BaseUrl, "").TrimStart('/');
            bool stored = relative.StartsWith("store/");
            string root = Path.GetFullPath(stored ? StoreDir : DataDir);
            string full = Path.GetFullPath(Path.Combine(root, stored ? relative.Substring(6) : relative));
            return full.StartsWith(root) ? full : null;
        }

        public static void AppendLine(string file, object o)
        {
            File.AppendAllText(Path.Combine(StoreDir, file), JsonConvert.SerializeObject(o) + Environment.NewLine);
        }
        #endregion

        #region 人脸比对
        /// <summary>
        /// 两张照片是否同一个人：各缩成 16×16 灰度图，去掉均值、除以标准差后求相关系数，不低于 faceThreshold 即为同一人。
        /// 同一张照片（或同一摄像头画面稍有变化）相关很高，换一张不同的照片则低。
        /// </summary>
        public static bool SameFace(byte[] a, byte[] b, out double rate)
        {
            rate = 0;
            double[] fa = Feature(a), fb = Feature(b);
            if (fa == null || fb == null) return false;
            for (int i = 0; i < fa.Length; i++) rate += fa[i] * fb[i];
            rate /= fa.Length;
            return rate >= ((double?)Data["faceThreshold"] ?? 0.8);
        }

        static double[] Feature(byte[] picture)
        {
            try
            {
                using (var ms = new MemoryStream(picture))
                using (var src = Image.FromStream(ms))
                using (var small = new Bitmap(16, 16))
                {
                    using (var g = Graphics.FromImage(small))
                    {
                        g.InterpolationMode = InterpolationMode.HighQualityBilinear;
                        g.DrawImage(src, 0, 0, 16, 16);
                    }
                    var v = new double[256];
                    for (int i = 0; i < 256; i++)
                    {
                        var px = small.GetPixel(i % 16, i / 16);
                        v[i] = 0.299 * px.R + 0.587 * px.G + 0.114 * px.B;
                    }
                    double mean = v.Average(), sd = Math.Sqrt(v.Select(x => (x - mean) * (x - mean)).Average());
                    if (sd < 1) return null;
                    return v.Select(x => (x - mean) / sd).ToArray();
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>用户存在数据里的基础照片</summary>
        public static byte[] UserFace(JObject user)
        {
            string path = LocalPath((string)user?["faceImage"]);
            return path != null && File.Exists(path) ? File.ReadAllBytes(path) : null;
        }
        #endregion

        #region OIM 消息（数据里的消息，按绑定的过滤器展开）
        /// <summary>
        /// 数据里的消息按过滤器 key 匹配；key 里含 {answerPaperRecordId} 的，对应该考试安排下的每条答卷记录，
        /// 从答卷开始 afterSeconds 秒后生效，其余从替身启动 afterSeconds 秒后生效。
        /// </summary>
        public static IEnumerable<JObject> Messages(string tenant, ICollection<string> filters, DateTime now)
        {
            var oim = Data["oim"]?["messages"] as JArray ?? new JArray();
            foreach (JObject m in oim.OfType<JObject>())
            {
                if (m["tenant"] != null && tenant != null && !Eq(m["tenant"], tenant)) continue;
                string key = (string)m["filterKey"] ?? "";
                int after = (int?)m["afterSeconds"] ?? 0;
                int at = key.IndexOf("{answerPaperRecordId}");
                if (at < 0)
                {
                    string f = filters.FirstOrDefault(x => string.Equals(x, key, StringComparison.OrdinalIgnoreCase));
                    if (f != null && now >= Started.AddSeconds(after))
                        yield return Out(m, (Guid)m["id"], f, (string)m["body"], Started.AddSeconds(after));
                    continue;
                }
                foreach (string f in filters.Where(x => x.StartsWith(key.Substring(0, at), StringComparison.OrdinalIgnoreCase)).ToList())
                {
                    var rec = Records.FirstOrDefault(r => r.Id == f.Substring(at));
                    if (rec == null || (m["arrangementId"] != null && !Eq(m["arrangementId"], rec.ArrangementId))) continue;
                    if (now < rec.StartTime.AddSeconds(after)) continue;
                    yield return Out(m, Md5Guid((string)m["id"] + rec.Id), f, Command(m, rec), rec.StartTime.AddSeconds(after));
                }
            }
        }

        /// <summary>已到时间、针对这条答卷记录的系统命令</summary>
        public static IEnumerable<JObject> DueCommands(AnswerRecord rec, DateTime now)
        {
            var oim = Data["oim"]?["messages"] as JArray ?? new JArray();
            return oim.OfType<JObject>().Where(m => Eq(m["messageType"], "SystemCommand")
                && ((string)m["filterKey"] ?? "").Contains("{answerPaperRecordId}")
                && (m["arrangementId"] == null || Eq(m["arrangementId"], rec.ArrangementId))
                && now >= rec.StartTime.AddSeconds((int?)m["afterSeconds"] ?? 0));
        }

        static string Command(JObject m, AnswerRecord rec)
        {
            return rec.Id + JsonConvert.SerializeObject(new { command = (string)m["command"], answerPaperId = rec.Id, userName = rec.UserName, content = (string)m["content"] });
        }

        static JObject Out(JObject m, Guid id, string filterKey, string body, DateTime time)
        {
            return new JObject
            {
                ["filterKey"] = filterKey,
                ["messageBody"] = body,
                ["messageId"] = id,
                ["tenant"] = (string)m["tenant"],
                ["messageType"] = (string)m["messageType"],
                ["sentUserName"] = (string)m["sentUserName"],
                ["needReceipt"] = (bool?)m["needReceipt"] ?? false,
                ["messageTime"] = time,
                ["messageBodyType"] = (string)m["messageBodyType"] ?? "text",
                ["isRead"] = false
            };
        }

        static Guid Md5Guid(string s)
        {
            using (var md5 = MD5.Create()) return new Guid(md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(s)));
        }
        #endregion
    }
}
