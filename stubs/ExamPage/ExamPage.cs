// 替身：考试页面。真实的页面是本地页面服务交给浏览器的网页，它的脚本调用 window.otsClinetFunction.sentData/awaitSentData(json)；
// 浏览器替身没有脚本引擎，所以这个程序在同一进程里启动主程序（同一目录、同一配置），等自检通过、考试窗口出现后，
// 从浏览器登记的对象里取出 otsClinetFunction，像页面那样按 {code, param, data, callBack} 依次调用，
// 打印程序的回答和程序发给页面的脚本（脚本参数是 Base64，这里解码后打印）
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using CefSharp.WinForms;
using JaltaVio.OTSClient.AppStatic;
using JaltaVio.OTSClient.Utils.Json;
using Newtonsoft.Json.Linq;

namespace JaltaVio.OTSClient.ExamPage
{
    static class Program
    {
        static ChromiumWebBrowser browser;
        static int printedScripts;

        [STAThread]
        static void Main(string[] args)
        {
            new Thread(PlayPage) { IsBackground = true, Name = "page" }.Start();
            typeof(frm_ClientMain).Assembly.EntryPoint.Invoke(null, new object[] { args });
        }

        static ChromiumWebBrowser Find(Control c)
        {
            return c as ChromiumWebBrowser ?? c.Controls.Cast<Control>().Select(Find).FirstOrDefault(b => b != null);
        }

        /// <summary>页面调用 awaitSentData；data 为字符串时原样发送，否则发送其 JSON</summary>
        static JObject Send(string code, object data = null, object param = null)
        {
            var page = browser.JavascriptObjectRepository.GetObject("otsClinetFunction");
            string json = Json.ToJson(new { code, param = param ?? "", data = data as string ?? Json.ToJson(data ?? ""), callBack = "page_" + code.ToLower() });
            Console.WriteLine("页面 → " + json);
            string answer = (string)page.GetType().GetMethod("awaitSentData").Invoke(page, new object[] { json }) ?? "";
            Console.WriteLine("程序 ← " + Cut(answer));
            Thread.Sleep(300);
            foreach (var script in browser.Scripts.Skip(printedScripts))
            {
                Console.WriteLine("  脚本: " + Cut(Regex.Replace(script, "'([^']*)'", m => "'" + Encoding.UTF8.GetString(Convert.FromBase64String(m.Groups[1].Value)) + "'")));
                printedScripts++;
            }
            return answer.StartsWith("{") ? JObject.Parse(answer) : null;
        }

        static string Cut(string s)
        {
            return s.Length > 600 ? s.Substring(0, 600) + "…（共 " + s.Length + " 字）" : s;
        }

        static void PlayPage()
        {
            while (BaseForm.ClientMain == null || !BaseForm.ClientMain.Visible || (browser = Find(BaseForm.ClientMain)) == null)
            {
                Thread.Sleep(500);
            }
            Console.WriteLine("考试窗口已显示，页面开始调用");
            Thread.Sleep(3000);
            Send("NOWPAGE", "login");
            Send("APPLOGINRUN");
            Send("GETSCHOOLINFO");
            Send("GETPREEXAMNOTE");
            Send("CHECKCODE");
            Send("LOGIN", new { name = "stu001", pass = "000000" });
            Send("LOGIN", new { name = "stu001", pass = "123456" });
            Send("MENUFUNCTION");
            Send("NOWPAGE", "home");
            Send("APPHOMERUN");
            Send("QUERYACTIVITYTYPELISTBYSTUDENTIDANDCOURSECODE", new { answerWay = 1 });
            Send("QUERYSTUDENTARRANGEMENTLISTBYTYPEIDANDCOURSECODE", new { activitytypeid = "T2", pageNo = 1, pageSize = 10 });

            // 打开练习 A1003（不限次数）、暂存、交卷、看详情
            Send("CHECKSTARTANSWERPAPER", new { arrangementId = "A1003" });
            var start = Send("STARTANSWERPAPER");
            string recordId = (string)JObject.Parse((string)start["data"])["answerPaperRecordId"];
            Send("NOWPAGE", "exam");
            // 摄像头：设备列表、选中播放、放到页面给的位置、拍照、拍照比对、录几秒像（视频上传到服务器）
            Send("GETVIDEOLIST");
            Send("SELECTVIDEO", new { selectIndex = 0 });
            Send("GETCAMERARECTANGLE", "", new { Left = 40, Top = 120, Width = 320, Height = 240 });
            Send("TAKEPHOTO");
            Send("TAKEPHOTOFACECOMPARE", new { arrangementId = "A1003", answerPaperId = recordId, type = 1 });
            Send("STARTREC");
            Thread.Sleep(3000);
            Send("STOPREC", new { type = 1 });
            Thread.Sleep(10000);
            var answers = Json.ToJson(new { questionAnswerList = new object[] { new { questionId = "Q111", content = "Q111B" }, new { questionId = "Q121", content = "[\"Q121A\",\"Q121C\"]" } } });
            Send("TEMPSAVEANSWERPAPER", new { answerPaperRecordId = recordId, arrangementId = "A1003", paperAnswerResult = answers });
            Send("SUBMITANSWERPAPER", new { answerPaperRecordId = recordId, arrangementId = "A1003", paperAnswerResult = answers });
            Send("QUERYANSWERPAPERDETAILS", new { answerPaperRecordId = recordId, useType = "1" });
            Send("QUERYARRANGEMENTSTATISTICSSTUDENTLIST", new { arrangementid = "A1003" });
            Thread.Sleep(2000);
            Send("TEMPSAVEANSWERPAPER", new { answerPaperRecordId = recordId, arrangementId = "A1003", paperAnswerResult = answers });

            // 缴费（替身账单不会被支付）、会话值、窗口模式、退出登录
            var qr = Send("GETPAYMENTQR", new { arrangementIds = "A1004" });
            Send("GETPAYMENTRESULT", new { payCenterOrderNo = (string)qr["data"]["payCenterOrderNo"] });
            Send("SETSESSIONDATA", new { key = "lastArrangement", setValue = "A1003" });
            Send("GETSESSIONDATA", new { key = "lastArrangement" });
            Send("SETNORMALWINDOW");
            Thread.Sleep(5000);
            Send("SETMAXIMIZEDWINDOW");
            Send("NOWPAGE", "login");
            Send("LOGOFF");
            Console.WriteLine("页面调用结束");
        }
    }
}
