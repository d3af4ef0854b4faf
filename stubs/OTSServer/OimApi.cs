// 服务器替身（stand-in）之 OIM 消息服务器：代替 OimClientConfig.ServerHost（= {host}/oim）。
// RegisterSession 为每个会话生成两对密钥（C2S、S2C），其余调用的 paramData 用该会话的 C2S 私钥解密，reData 用 S2C 公钥加密；
// 消息来自 data.json，只给会话绑定了过滤器的那些，回执与已读标记都记下来。
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using JaltaVio.OTSClient.Utils;

namespace JaltaVio.OTSClient.StandInServer
{
    static class OimApi
    {
        class OimSession
        {
            public Guid Id;
            public string Tenant, C2S, S2C, UserName, RealName;
            public DateTime RegisterTime;
            public HashSet<string> Filters = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            public HashSet<Guid> Delivered = new HashSet<Guid>(), Receipted = new HashSet<Guid>();
        }

        static readonly Dictionary<Guid, OimSession> sessions = new Dictionary<Guid, OimSession>();
        /// <summary>租户|用户 → 已读的消息</summary>
        static readonly Dictionary<string, HashSet<Guid>> readMarks = new Dictionary<string, HashSet<Guid>>();

        public static void Handle(Ctx c, string path)
        {
            string api = path.Trim('/').ToLowerInvariant();
            var req = JObject.Parse(c.Body.Length == 0 ? "{}" : c.BodyText);
            var reply = new JObject { ["state"] = -1, ["reMsg"] = "", ["reData"] = null };
            lock (Store.Lock)
            {
                if (api == "clientsession/registersession")
                {
                    var s = new OimSession { Id = Guid.NewGuid(), Tenant = (string)req["tenant"], C2S = Store.NewKey(), S2C = Store.NewKey(), RegisterTime = DateTime.Now };
                    sessions[s.Id] = s;
                    string c2sPublic = Store.PublicOf(s.C2S);
                    reply["state"] = 1;
                    reply["reMsg"] = "注册成功";
                    reply["reData"] = JsonConvert.SerializeObject(new
                    {
                        sessionId = s.Id, C2S_C_PublicKey = c2sPublic, S2C_C_PrivateKey = s.S2C, registerTime = s.RegisterTime,
                        C2S_C_PublicKeyBase64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(c2sPublic)), S2C_C_PrivateKeyBase64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(s.S2C))
                    });
                    c.Note = "会话 " + s.Id;
                }
                else
                {
                    OimSession s;
                    Guid id;
                    if (!Guid.TryParse((string)req["sessionId"] ?? "", out id) || !sessions.TryGetValue(id, out s))
                        reply["reMsg"] = "session不存在";
                    else
                    {
                        try
                        {
                            var param = JToken.Parse(Rsa.Decrypt(s.C2S, (string)req["paramData"]));
                            string msg = "ok";
                            object result = Answer(s, api, param, ref msg);
                            reply["state"] = msg == "ok" ? 1 : -1;
                            reply["reMsg"] = msg;
                            reply["reData"] = Rsa.Encrypt(Store.PublicOf(s.S2C), JsonConvert.SerializeObject(result));
                        }
                        catch (Exception ex)
                        {
                            reply["reMsg"] = ex.Message;
                        }
                        c.Note = (s.UserName ?? "") + " " + reply["reMsg"];
                    }
                }
            }
            c.Json(reply);
        }

        static object Answer(OimSession s, string api, JToken param, ref string msg)
        {
            switch (api)
            {
                case "clientsession/binduserinfo":
                    s.UserName = (string)param["userName"];
                    s.RealName = (string)param["realName"];
                    return s.UserName;
                case "clientsession/registertxim":
                    {
                        var tx = Store.Data["oim"]?["txIm"] ?? new JObject();
                        if (!((bool?)tx["enabled"] ?? false))
                        {
                            msg = "租户未开通腾讯IM";
                            return null;
                        }
                        return new
                        {
                            sdkAppId = (long)tx["sdkAppId"], groupId = (string)tx["groupId"], tenant = s.Tenant,
                            userSign = SecurityHelper.GetStrMD5((string)tx["sdkAppId"] + (string)param["userid"] + (string)tx["key"])
                        };
                    }
                case "clientfilter/sessionbindfilter":
                    foreach (var f in param["filters"] ?? new JArray()) s.Filters.Add((string)f);
                    return s.Filters.Count.ToString();
                case "clientfilter/sessionremovefilter":
                    foreach (var f in param["filters"] ?? new JArray()) s.Filters.Remove((string)f);
                    return s.Filters.Count.ToString();
                case "clientfilter/getsessionfilterkeylist":
                    return s.Filters.ToList();
                case "clientmessage/getsessionmessages":
                    {
                        int count = (int?)param["GetCount"] ?? 5;
                        var list = Visible(s).Where(m => !s.Receipted.Contains((Guid)m["messageId"]) && !(s.Delivered.Contains((Guid)m["messageId"]) && !(bool)m["needReceipt"]))
                            .OrderBy(m => (DateTime)m["messageTime"]).Take(count <= 0 ? 5 : count).ToList();
                        foreach (var m in list) s.Delivered.Add((Guid)m["messageId"]);
                        return list;
                    }
                case "clientmessage/messagereceipt":
                    foreach (var id in param["messageId"] ?? new JArray()) s.Receipted.Add((Guid)id);
                    return s.Receipted.Count.ToString();
                case "clientmessage/setmessageisread":
                    {
                        var read = Read(s);
                        foreach (var id in param["messageId"] ?? new JArray()) read.Add((Guid)id);
                        return read.Count.ToString();
                    }
                case "clientmessage/historymessages":
                    return Visible(s).OrderByDescending(m => (DateTime)m["messageTime"]).ToList();
                default:
                    msg = "未知接口 " + api;
                    return null;
            }
        }

        /// <summary>会话绑定的过滤器下、已经生效的消息，带上已读标记</summary>
        static IEnumerable<JObject> Visible(OimSession s)
        {
            var read = Read(s);
            foreach (var m in Store.Messages(s.Tenant, s.Filters, DateTime.Now))
            {
                m["isRead"] = read.Contains((Guid)m["messageId"]);
                yield return m;
            }
        }

        static HashSet<Guid> Read(OimSession s)
        {
            string key = (s.Tenant + "|" + s.UserName).ToLower();
            HashSet<Guid> set;
            if (!readMarks.TryGetValue(key, out set)) readMarks[key] = set = new HashSet<Guid>();
            return set;
        }
    }
}
