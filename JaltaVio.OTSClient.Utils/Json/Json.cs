using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Data;

namespace JaltaVio.OTSClient.Utils.Json
{
    /// <summary>
    /// Json.
    /// </summary>
    public static class Json
    {
        /// <summary>To the json.</summary>
        /// <param name="Json">The json.</param>
        /// <returns></returns>
        public static dynamic ToJson(this string Json)
        {
            return Json == null ? null : JsonConvert.DeserializeObject(Json);
        }

        /// <summary>Converts to json.</summary>
        /// <param name="obj">The object.</param>
        /// <returns></returns>
        public static string ToJson(this object obj)
        {
            var timeConverter = new IsoDateTimeConverter { DateTimeFormat = "yyyy-MM-dd HH:mm:ss" }; //这里使用自定义日期格式，默认是ISO8601格式
            return JsonConvert.SerializeObject(obj, timeConverter);
        }

        /// <summary>Converts to json.</summary>
        /// <param name="obj">The object.</param>
        /// <param name="datetimeformats">The datetimeformats.</param>
        /// <returns></returns>
        public static string ToJson(this object obj, string datetimeformats)
        {
            var timeConverter = new IsoDateTimeConverter { DateTimeFormat = datetimeformats };
            return JsonConvert.SerializeObject(obj, timeConverter);
        }

        /// <summary>To the object.</summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="Json">The json.</param>
        /// <returns></returns>
        public static T ToObject<T>(this string Json)
        {
            return Json == null ? default(T) : JsonConvert.DeserializeObject<T>(Json);
        }

        /// <summary>To the list.</summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="Json">The json.</param>
        /// <returns></returns>
        public static List<T> ToList<T>(this string Json)
        {
            return Json == null ? null : JsonConvert.DeserializeObject<List<T>>(Json);
        }

        /// <summary>To the table.</summary>
        /// <param name="Json">The json.</param>
        /// <returns></returns>
        public static DataTable ToTable(this string Json)
        {
            return Json == null ? null : JsonConvert.DeserializeObject<DataTable>(Json);
        }

        /// <summary>To the json object.</summary>
        /// <param name="Json">The json.</param>
        /// <returns></returns>
        public static JObject ToJObject(this string Json)
        {
            return Json == null ? JObject.Parse("{}") : JObject.Parse(Json.Replace("&nbsp;", ""));
        }
    }
}
