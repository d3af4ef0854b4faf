using System.Text;
using System.Text.RegularExpressions;

namespace JaltaVio.OTSClient.Utils
{
    public static class StringHelper
    {
        /// <summary>
        /// 去除 HTML 标记
        /// </summary>
        public static string NoHTML(string html)
        {
            var text = Regex.Replace(html ?? "", @"<script[^>]*?>.*?</script>|<style[^>]*?>.*?</style>", "", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            text = Regex.Replace(text, @"<[^>]*>", "");
            text = Regex.Replace(text, @"&nbsp;", " ", RegexOptions.IgnoreCase);
            return Regex.Replace(text, @"\s+", " ").Trim();
        }

        /// <summary>
        /// 全角转半角
        /// </summary>
        public static string ToDBC(string input)
        {
            var c = (input ?? "").ToCharArray();
            for (var i = 0; i < c.Length; i++)
            {
                if (c[i] == 12288) c[i] = (char)32;
                else if (c[i] > 65280 && c[i] < 65375) c[i] = (char)(c[i] - 65248);
            }
            return new string(c);
        }

        /// <summary>
        /// 汉字的拼音首字母（GB2312 区位），其他字符原样返回
        /// </summary>
        public static string GetFirstSpellCode(string cnChar)
        {
            var bytes = Encoding.GetEncoding("GB2312").GetBytes(cnChar ?? "");
            if (bytes.Length < 2) return cnChar;
            var code = bytes[0] * 256 + bytes[1] - 65536;
            int[] areacode = { -20319, -20283, -19775, -19218, -18710, -18526, -18239, -17922, -17417, -16474, -16212, -15640, -15165, -14922, -14914, -14630, -14149, -14090, -13318, -12838, -12556, -11847, -11055, -10247 };
            const string letters = "ABCDEFGHJKLMNOPQRSTWXYZ";
            for (var i = letters.Length - 1; i >= 0; i--)
            {
                if (code >= areacode[i]) return code < areacode[i + 1] ? letters[i].ToString() : "";
            }
            return "";
        }

        /// <summary>
        /// 字符串按 UTF-8 重新编码（命令行参数中的中文）
        /// </summary>
        public static string StrToUTF8(string str)
        {
            return Encoding.UTF8.GetString(Encoding.UTF8.GetBytes(str ?? ""));
        }
    }
}
