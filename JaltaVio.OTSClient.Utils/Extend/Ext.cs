/*
 * Extension methods for conversion and display. Conversions are lenient: null or unparsable input
 * gives 0, false or DateTime.MinValue, or null in the OrNull variants, and parsing uses the
 * current culture. Reflection maps object properties to URL query strings and DataRow columns to
 * new objects. The Format family shows zero as a caller-chosen placeholder. SafeValue maps null
 * nullables to their default so each nullable overload can delegate to the plain one.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Web;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;

namespace JaltaVio.OTSClient.Utils.Extend
{
    /// <summary>
    /// 扩展方法类
    /// </summary>
    public static class Ext
    {
        #region 转换
        /// <summary>
        /// 文件内容转 Base64
        /// </summary>
        public static string FileToBase64(this string path)
        {
            // Reads the whole file into memory; a missing file or an access error propagates.
            return Convert.ToBase64String(File.ReadAllBytes(path));
        }

        /// <summary>
        /// 图片转 Base64（JPEG）
        /// </summary>
        public static string BitmapToBase64(this Bitmap bmp)
        {
            using (var ms = new MemoryStream())
            {
                // Re-encodes as JPEG whatever the source format was, so the Base64 text holds
                // lossy image data.
                bmp.Save(ms, ImageFormat.Jpeg);
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        /// <summary>
        /// 对象属性转为 url 参数：url?k=v&amp;...（值已编码，字符串列表以逗号连接）
        /// </summary>
        public static string ToUriParam(this object obj, string url = "")
        {
            // Uses each public instance property in reflection order. A string sequence is joined
            // with commas, and any other value goes through Convert.ToString, where null becomes
            // "". Each value is then URL-encoded. For example, {Id=3, Tags=["a","b"]} with url
            // "/q" gives "/q?Id=3&Tags=a%2cb", and an object with no properties gives "/q?".
            var pairs = new List<string>();
            foreach (var p in obj.GetType().GetProperties())
            {
                var value = p.GetValue(obj, null);
                pairs.Add(p.Name + "=" + HttpUtility.UrlEncode(value is IEnumerable<string> list ? string.Join(",", list) : Convert.ToString(value)));
            }
            return url + "?" + string.Join("&", pairs);
        }
        #endregion

        #region DataSet
        /// <summary>
        /// DataSet转IList
        /// </summary>
        public static IList<T> DataTableToList<T>(this DataTable table)
        {
            // A null table returns null; a table with no rows returns an empty list.
            if (table == null) return null;

            List<DataRow> rows = new List<DataRow>();

            foreach (DataRow row in table.Rows)
            {
                rows.Add(row);
            }

            return DataTableToList<T>(rows);
        }

        public static T DataTableFirstToObject<T>(this DataTable table)
        {
            // Maps only the first row and returns default(T) for a null table or one with no rows.
            if (table == null || table.Rows.Count == 0) return default(T);
            return DataRowToObject<T>(table.Rows[0]);
        }

        /// <summary>
        /// DataSet转IList
        /// </summary>
        static IList<T> DataTableToList<T>(IList<DataRow> rows)
        {
            // Returns null only for a null row list. Each row becomes a new T through
            // DataRowToObject.
            IList<T> result = null;
            if (rows != null)
            {
                result = new List<T>();
                foreach (DataRow row in rows)
                {
                    T item = DataRowToObject<T>(row);
                    result.Add(item);
                }
            }
            return result;
        }

        /// <summary>
        /// DataRowToObject
        /// </summary>
        public static T DataRowToObject<T>(this DataRow row)
        {
            // T needs a public parameterless constructor. Each column is matched to a property of
            // exactly the same name, case-sensitive. A column with no such property, or whose
            // value cannot be assigned as-is (for example DBNull into an int), is skipped, and
            // that property keeps its default.
            T item = default(T);
            if (row != null)
            {
                item = Activator.CreateInstance<T>();
            }
            else
            {
                return item;
            }
            foreach (DataColumn column in row.Table.Columns)
            {
                System.Reflection.PropertyInfo prop = item.GetType().GetProperty(column.ColumnName);
                try
                {
                    object value = row[column.ColumnName];
                    prop.SetValue(item, value, null);
                }
                catch (Exception)
                {

                }
            }
            return item;
        }
        #endregion
        #region 转换
        #region 字符串转换
        /// <summary>
        /// 字符串转byte数组 UTF-8
        /// </summary>
        public static byte[] ToBytes(this string data)
        {
            // A null string throws.
            return Encoding.UTF8.GetBytes(data);
        }
        /// <summary>
        /// 字符串转Stream
        /// </summary>
        public static Stream ToStream(this string data)
        {
            // The stream starts at position 0, so it can be read at once.
            return new MemoryStream(data.ToBytes());
        }
        /// <summary>
        /// 字符串转 MemoryStream
        /// </summary>
        public static MemoryStream ToMemoryStream(this string data)
        {
            return new MemoryStream(data.ToBytes());
        }
        /// <summary>
        /// MemoryStream转字符串
        /// </summary>
        public static string MemoryStreamToString(this MemoryStream data)
        {
            // Reads from the stream's current position, so a stream just written to must be
            // rewound first or the result is empty.
            return new StreamReader(data).ReadToEnd();
        }
        /// <summary>
        /// 转化为二进制
        /// </summary>
        /// <param name="obj">序列化对象</param>
        /// <returns>二进制数据</returns>
        public static byte[] ObjectToBytes(this object obj)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                // The object graph must be marked serializable. BytesToObject reverses this only
                // when the same types are loadable.
                IFormatter formatter = new BinaryFormatter();
                formatter.Serialize(ms, obj);
                return ms.ToArray();
            }
        }
        /// <summary>
        /// 从二进制转化出对象
        /// </summary>
        /// <param name="Bytes">二进制</param>
        public static object BytesToObject(this byte[] Bytes)
        {
            using (MemoryStream ms = new MemoryStream(Bytes))
            {
                IFormatter formatter = new BinaryFormatter();
                return formatter.Deserialize(ms);
            }
        }

        /// <summary>
        /// 字符串转base64
        /// </summary>
        public static string StrToBase64(this string data)
        {
            if (!data.IsNullOrEmpty())
            {
                // Uses Encoding.Default, so the text round-trips through Base64ToStr only where
                // both ends share that encoding. Null or empty input gives "".
                return Convert.ToBase64String(System.Text.Encoding.Default.GetBytes(data));
            }
            return "";
        }

        /// <summary>
        /// base64解密成字符串
        /// </summary>
        public static string Base64ToStr(this string data)
        {
            if (!data.IsNullOrEmpty())
            {
                // Before decoding, percent signs and commas are removed and spaces become '+',
                // which restores plus signs that URL decoding turned into spaces. Input that is
                // still not valid Base64 throws FormatException.
                data = data.Trim().Replace("%", "").Replace(",", "").Replace(" ", "+");
                byte[] outputb = Convert.FromBase64String(data);
                return Encoding.Default.GetString(outputb);
            }
            return "";
        }
        #endregion
        #region Object转换

        #region long转换
        /// <summary>
        /// Object转long
        /// </summary>
        public static long ToLong(this object data)
        {
            // Falls back to parsing as double and rounding with Math.Round's default to-even rule,
            // so "2.5" gives 2, "3.5" gives 4 and "1e3" gives 1000. Text that will not parse
            // becomes 0, and values beyond the long range overflow into the catch and also give 0.
            if (data == null) return 0;
            long result;
            if (long.TryParse(data.ToString(), out result)) return result;
            try
            {
                return Convert.ToInt64(data.ToDouble(0));
            }
            catch (Exception ex)
            {
                return 0;
            }
        }
        /// <summary>
        /// Object转long?
        /// </summary>
        public static long? ToLongOrNull(this object data)
        {
            // No double fallback here, so "2.5" gives null rather than 2.
            if (data == null) return null;
            long result;
            if (long.TryParse(data.ToString(), out result)) return result;
            return null;
        }
        #endregion

        #region int转换
        /// <summary>
        /// Object转Int
        /// </summary>
        public static int ToInt(this object data)
        {
            // Same path as ToLong. For example, "3000000000" fails int parsing, parses as a
            // double, overflows in Convert.ToInt32 and returns 0.
            if (data == null) return 0;
            int result;
            if (int.TryParse(data.ToString(), out result)) return result;
            try
            {
                return Convert.ToInt32(data.ToDouble(0));
            }
            catch (Exception ex)
            {
                return 0;
            }
        }
        /// <summary>
        /// 45 四舍五入
        /// </summary>
        public static int? Rounding45ToIntOrNull(this object input)
        {
            // Rounds half away from zero using only the first two fraction digits. "2.5" pads to
            // "50" and gives 3, "2.49" gives 2, "2.499" also gives 2, and "-2.5" gives -3. The
            // sign is taken from the text, so "-0.5" gives -1. Input with no '.' or more than one
            // keeps just the integer part. Null input returns null.
            int? output = null;
            if (input != null)
            {
                var strInput = input.ToString().Split('.');
                output = strInput[0].ToInt();
                if (strInput.Length == 2)
                {
                    output = output + (strInput[1].PadRight(2, '0').Substring(0, 2).ToInt() < 50 ? 0 : (strInput[0].Trim().StartsWith("-") ? -1 : 1));
                }
            }
            return output;
        }
        /// <summary>
        /// 45 四舍五入
        /// </summary>
        public static int Rounding45ToInt(this object input)
        {
            // Same rounding as Rounding45ToIntOrNull, but null input throws instead of returning
            // null.
            int output = 0;
            var strInput = input.ToString().Split('.');
            output = strInput[0].ToInt();
            if (strInput.Length == 2)
            {
                output = output + (strInput[1].PadRight(2, '0').Substring(0, 2).ToInt() < 50 ? 0 : (strInput[0].Trim().StartsWith("-") ? -1 : 1));
            }
            return output;
        }

        /// <summary>
        /// Object转Int?
        /// </summary>
        public static int? ToIntOrNull(this object data)
        {
            // Strict: only text int.TryParse accepts succeeds, and anything else, including "2.5",
            // is null.
            if (data == null) return null;
            int result;
            if (int.TryParse(data.ToString(), out result)) return result;
            return null;
        }
        #endregion

        #region double转换
        /// <summary>
        /// Object转double
        /// </summary>
        public static double ToDouble(this object data)
        {
            if (data == null) return 0d;
            double result;
            if (!double.TryParse(data.ToString(), out result)) return 0d;
            return result;
        }

        /// <summary>
        /// Object转double
        /// </summary>
        /// <param name="digits">保留小数位</param>
        public static double ToDouble(this object data, int digits)
        {
            // Math.Round defaults to rounding to even, so 0.125 with two digits gives 0.12.
            return Math.Round(data.ToDouble(), digits);
        }

        /// <summary>
        /// Object转double?
        /// </summary>
        public static double? ToDoubleOrNull(this object data)
        {
            if (data == null) return null;
            double result;
            if (double.TryParse(data.ToString(), out result)) return result;
            return null;
        }
        #endregion

        #region decimal转换
        /// <summary>
        /// Object转decimal
        /// </summary>
        public static decimal ToDecimal(this object data)
        {
            if (data == null) return decimal.Zero;
            decimal result;
            if (!decimal.TryParse(data.ToString(), out result)) return decimal.Zero;
            return result;
        }

        /// <summary>
        /// Object转decimal
        /// </summary>
        /// <param name="digits">保留小数位</param>
        public static decimal ToDecimal(this object data, int digits)
        {
            // Rounds to even by default, so 1.005m with two digits gives 1.00.
            return Math.Round(data.ToDecimal(), digits);
        }

        /// <summary>
        /// Object转decimal?
        /// </summary>
        public static decimal? ToDecimalOrNull(this object data)
        {
            if (data == null) return null;
            decimal result;
            if (decimal.TryParse(data.ToString(), out result)) return result;
            return null;
        }

        /// <summary>
        /// Object转decimal?
        /// </summary>
        public static decimal? ToDecimalOrNull(this object data, int digits)
        {
            // Null or unparsable input stays null instead of being rounded.
            var x = data.ToDecimalOrNull();
            if (x == null) return null;
            return Math.Round(x.Value, digits);
        }
        #endregion

        #region DateTime转换
        /// <summary>
        /// Object转日期
        /// </summary>
        public static DateTime ToDate(this object data)
        {
            // DateTime.MinValue marks null or unparsable input; callers must test for it rather
            // than for null.
            if (data == null) return DateTime.MinValue;
            DateTime result;
            if (!DateTime.TryParse(data.ToString(), out result)) return DateTime.MinValue;
            return result;
        }

        /// <summary>
        /// Object转日期?
        /// </summary>
        public static DateTime? ToDateOrNull(this object data)
        {
            if (data == null) return null;
            DateTime result;
            if (DateTime.TryParse(data.ToString(), out result)) return result;
            return null;
        }
        #endregion

        #region bool转换

        /// <summary>
        /// Object转布尔类型
        /// </summary>
        public static bool ToBool(this object data)
        {
            // The recognised words from GetBool are tried first. Anything else goes to
            // bool.TryParse and yields false on failure, so "2" gives false.
            if (data == null) return false;
            var b = GetBool(data);
            if (b != null) return b.Value;
            bool result;
            return bool.TryParse(data.ToString(), out result) && result;
        }
        /// <summary>
        /// 获取布尔值
        /// </summary>
        private static bool? GetBool(this object data)
        {
            // Matching is trimmed and case-insensitive: "1", "是", "yes" and "true" map to true,
            // and their counterparts map to false. Anything else yields null. data must not be
            // null, which both callers check first.
            switch (data.ToString().Trim().ToLower())
            {
                case "0":
                    return false;

                case "1":
                    return true;

                case "是":
                    return true;

                case "否":
                    return false;

                case "yes":
                    return true;

                case "no":
                    return false;

                case "true":
                    return true;

                case "false":
                    return false;

                default:
                    return null;
            }
        }

        /// <summary>
        /// Object转布尔类型,可为空
        /// </summary>
        public static bool? ToBoolOrNull(this object data)
        {
            if (data == null) return null;
            var b = GetBool(data);
            if (b != null) return b.Value;
            bool result;
            // Unrecognised text such as "2" gives null here, not false.
            if (bool.TryParse(data.ToString(), out result)) return result;
            return null;
        }

        /// <summary>
        /// Object转string
        /// </summary>
        public static string ToString(this object data)
        {
            // Written as x.ToString(), a call always binds to the instance method, so this
            // trimming version runs only when invoked as Ext.ToString(x). Null gives an empty
            // string.
            if (data != null) return data.ToString().Trim();
            return string.Empty;
        }
        #endregion

        #endregion
        #endregion
        #region 判断操作

        /// <summary>
        /// Null 转为 类型其对应的默认值
        /// </summary>
        public static T SafeValue<T>(this Nullable<T> value) where T : struct
        {
            return value.HasValue ? value.Value : default(T);
        }

        /// <summary>
        /// 字符串是否为空
        /// </summary>
        /// <param name="value">字符串</param>
        /// <returns>如果为NULL或空或空格，返回true,否则返回为false.</returns>
        public static bool IsEmpty(this string value)
        {
            // Unlike IsNullOrEmpty, whitespace-only strings count as empty here.
            return string.IsNullOrWhiteSpace(value);
        }

        /// <summary>
        /// Guid是否为空
        /// </summary>
        /// <param name="value">Guid</param>
        /// <returns>如果为NULL或Guid.Empty，返回true,否则返回为false.</returns>
        public static bool IsEmpty(this Guid? value)
        {
            return value.HasValue ? value.Value.IsEmpty() : true;
        }

        /// <summary>
        /// Guid是否为空
        /// </summary>
        /// <param name="value">Guid</param>
        /// <returns>如果为NULL或Guid.Empty，返回true,否则返回为false.</returns>
        public static bool IsEmpty(this Guid value)
        {
            return value == Guid.Empty ? true : false;
        }

        /// <summary>
        /// object是否为空字符串
        /// </summary>
        public static bool IsEmpty(this object value)
        {
            // For any object, null or an empty ToString() result counts as empty; whitespace does
            // not. A string-typed argument binds to the string overload instead.
            return (value == null || String.IsNullOrEmpty(value.ToString())) ? true : false;
        }

        /// <summary>
        /// StringBuilder是否为Null或空
        /// </summary>
        /// <param name="value">StringBuilder</param>
        /// <returns>如果为NULL或空字符串，返回true,否则返回为false.</returns>
        public static bool IsNullOrEmpty(this StringBuilder value)
        {
            // The builder itself must not be null, or ToString throws.
            return String.IsNullOrEmpty(value.ToString());
        }

        /// <summary>
        /// 字符串是否为Null或空
        /// </summary>
        /// <param name="value">字符串</param>
        /// <returns>如果为NULL或空字符串，返回true,否则返回为false.</returns>
        public static bool IsNullOrEmpty(this string value)
        {
            return String.IsNullOrEmpty(value);
        }
        #endregion
        #region 格式化输出

        public static string StrFormat(this string value, params object[] args)
        {
            // Empty or null format text gives "" without calling string.Format. Placeholders that
            // do not match args throw FormatException.
            return !value.IsNullOrEmpty() ? string.Format(value, args) : "";
        }

        /// <summary>
        /// 布尔
        /// </summary>
        public static string Description(this bool value)
        {
            return value ? "是" : "否";
        }

        /// <summary>
        /// 布尔
        /// </summary>
        public static string Description(this bool? value)
        {
            return value != null ? value.Value.Description() : "";
        }

        /// <summary>
        /// Int
        /// </summary>
        public static string Format(this int number, string defaultValue = "")
        {
            // Zero is shown as defaultValue, and because the nullable overloads go through
            // SafeValue, null does too.
            return number == 0 ? defaultValue : number.ToString();
        }

        /// <summary>
        /// Int?
        /// </summary>
        public static string Format(this int? number, string defaultValue = "")
        {
            return number.SafeValue().Format(defaultValue);
        }

        /// <summary>
        /// decimal
        /// </summary>
        public static string Format(this decimal number, string defaultValue = "")
        {
            // Shows at most two decimals and drops trailing zeros, so 12.50m gives "12.5" and 3m
            // gives "3"; zero gives defaultValue.
            return number == Decimal.Zero ? defaultValue : String.Format("{0:0.##}", number);
        }

        /// <summary>
        /// decimal
        /// </summary>
        public static string Format(this decimal? number, string defaultValue = "")
        {
            return number.SafeValue().Format(defaultValue);
        }

        /// <summary>
        /// double
        /// </summary>
        public static string Format(this double number, string defaultValue = "")
        {
            return number == 0 ? defaultValue : String.Format("{0:0.##}", number);
        }

        /// <summary>
        /// double
        /// </summary>
        public static string Format(this double? number, string defaultValue = "")
        {
            return number.SafeValue().Format(defaultValue);
        }

        public static string FormatRmb(this decimal number)
        {
            // Unlike Format, zero is shown as "￥0". The amount has no digit grouping, so 1234.5m
            // gives "￥1234.5".
            return number == Decimal.Zero ? "￥0" : String.Format("￥{0:0.##}", number);
        }

        public static string FormatRmb(this decimal? number)
        {
            return number.SafeValue().FormatRmb();
        }

        public static string FormatPercent(this decimal number)
        {
            // The % sign is literal text after the placeholder, so the number is not multiplied by
            // 100: 12.5m gives "12.5%". Zero gives an empty string.
            return number == Decimal.Zero ? string.Empty : String.Format("{0:0.##}%", number);
        }

        public static string FormatPercent(this decimal? number)
        {
            return number.SafeValue().FormatPercent();
        }

        public static string FormatPercent(this double number)
        {
            return number == 0 ? string.Empty : String.Format("{0:0.##}%", number);
        }

        public static string FormatPercent(this double? number)
        {
            return number.SafeValue().FormatPercent();
        }
        #endregion
    }
}
