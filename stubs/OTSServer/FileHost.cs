// 服务器替身（stand-in）之文件主机：代替放学校 Logo、服务器列表 JSON、升级清单（AutoupdateService.json）与升级文件的主机，
// 以及接收视频 PUT、手机打开的鹰眼监控页；收到的文件放在 store 目录，在 /store/... 下取回。
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JaltaVio.OTSClient.StandInServer
{
    static class FileHost
    {
        public static void Handle(Ctx c)
        {
            string[] parts = c.Path.Trim('/').Split('/');
            string first = parts[0].ToLowerInvariant();
            lock (Store.Lock)
            {
                if (first == "serverhostlistdata" && parts.Length == 3)
                {
                    var school = Store.School(parts[1]);
                    if (school == null) { NotFound(c); return; }
                    c.Json(new { ServerHostList = Store.Text(school["serverHostList"] ?? Store.Data["serverHostList"]) });
                }
                else if (first == "files" && parts.Length == 4 && parts[2].ToLowerInvariant() == "logo")
                {
                    var school = Store.School(parts[1]);
                    SendFile(c, school == null ? null : Store.LocalPath((string)school["logo"]));
                }
                else if (first == "files")
                    SendFile(c, Store.LocalPath(c.Path));
                else if (first == "upload")
                    Update(c, string.Join("/", parts.Skip(1)));
                else if (first == "store" && c.Method == "PUT")
                    Put(c, parts);
                else if (first == "store")
                    SendFile(c, Store.LocalPath(c.Path));
                else if (first == "oee")
                {
                    string room = c.P("roomeNo") ?? c.P("roomNo");
                    if (string.IsNullOrEmpty(room)) { NotFound(c); return; }
                    ExamApi.OeeRooms.Add(room);
                    c.Note = "鹰眼房间 " + room + " 已连接";
                    c.Text("<html><body>鹰眼监控已连接：" + room + "</body></html>", 200, "text/html; charset=utf-8");
                }
                else if (first == "")
                    c.Text("JaltaVio OTS 服务器替身：/api（管理）/ots（考试）/oim（消息）/Files /Upload /ServerHostListData /store");
                else
                    NotFound(c);
            }
        }

        static void NotFound(Ctx c)
        {
            c.Note = "没有这个文件";
            c.Text("not found", 404);
        }

        static void SendFile(Ctx c, string path)
        {
            if (path == null || !File.Exists(path)) { NotFound(c); return; }
            string ext = Path.GetExtension(path).ToLowerInvariant();
            string type = ext == ".png" ? "image/png" : ext == ".jpg" || ext == ".jpeg" ? "image/jpeg" : ext == ".json" ? "application/json; charset=utf-8"
                : ext == ".txt" || ext == ".html" ? "text/" + (ext == ".txt" ? "plain" : "html") + "; charset=utf-8" : "application/octet-stream";
            c.Send(200, File.ReadAllBytes(path), type);
        }

        /// <summary>接收视频与比对图的 PUT（只收考试服务器发出的 sourceId）</summary>
        static void Put(Ctx c, string[] parts)
        {
            string name = parts.Last();
            if (parts.Length != 3 || parts[1] != "upload" || !ExamApi.SourceIds.Contains(Path.GetFileNameWithoutExtension(name)))
            {
                c.Note = "未发放的上传地址";
                c.Text("forbidden", 403);
                return;
            }
            var file = c.Http.Request.ContentType != null && c.Http.Request.ContentType.StartsWith("multipart/") ? c.FilePart("file")?.Item2 : c.Body;
            Store.Save("upload", name, file ?? c.Body);
            ExamApi.Uploaded.Add(name);
            c.Note = "收到 " + name + " " + c.Body.Length + " 字节";
            c.Text("ok");
        }

        /// <summary>
        /// 升级目录 files/update/{目录}：AutoupdateService.json 是按目录里的文件算出的清单（Path 用 ._扩展名 的写法，FileMD5 小写十六进制），
        /// 其余路径取文件本身（"name._ext" 即 "name.ext"）
        /// </summary>
        static void Update(Ctx c, string rest)
        {
            string root = Path.Combine(Store.DataDir, "files", "update");
            if (rest.EndsWith("AutoupdateService.json", StringComparison.OrdinalIgnoreCase))
            {
                string folder = rest.Substring(0, rest.Length - "AutoupdateService.json".Length).Trim('/');
                string dir = Path.GetFullPath(Path.Combine(root, folder));
                if (!dir.StartsWith(Path.GetFullPath(root)) || !Directory.Exists(dir)) { NotFound(c); return; }
                var version = Store.Array("versions").OfType<JObject>().FirstOrDefault(v => Store.Eq(v["folder"], folder));
                var list = new List<object>();
                foreach (string f in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(x => x))
                {
                    string rel = f.Substring(dir.Length).TrimStart('/', '\\').Replace('\\', '/');
                    string montage = Path.GetExtension(rel).Length > 0 ? rel.Substring(0, rel.LastIndexOf('.')) + "._" + rel.Substring(rel.LastIndexOf('.') + 1) : rel;
                    using (var md5 = MD5.Create())
                        list.Add(new
                        {
                            Path = montage.Replace('/', '\\'),
                            Url = Store.BaseUrl + "/Upload/" + folder + "/" + montage,
                            LastVer = (string)version?["version"] ?? "1.0.0",
                            Size = new FileInfo(f).Length,
                            FileMD5 = string.Concat(md5.ComputeHash(File.ReadAllBytes(f)).Select(b => b.ToString("x2"))),
                            NeedRestart = true
                        });
                }
                c.Note = "升级清单 " + list.Count + " 个文件";
                c.Json(list);
                return;
            }
            string path = Path.GetFullPath(Path.Combine(root, rest));
            if (!path.StartsWith(Path.GetFullPath(root))) { NotFound(c); return; }
            if (!File.Exists(path) && path.Contains("._")) path = path.Substring(0, path.LastIndexOf("._")) + "." + path.Substring(path.LastIndexOf("._") + 2);
            SendFile(c, path);
        }
    }
}
