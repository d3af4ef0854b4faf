/*
 * Keeps a process-wide key/value store that returns values converted to a requested type. Set
 * stores each value under its uppercased key, and Get uppercases the key again before looking it
 * up, so case does not matter. Get reads the application settings first and falls back to the
 * stored value only when that setting is null or empty; any failure returns the caller's default.
 */
using JaltaVio.OTSClient.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JaltaVio.OTSClient.AppData
{
    public static class SessionConfigInfoData
    {
        private static Dictionary<string, object> DataList = new Dictionary<string, object>();
        /// <summary>
        /// 关键字是否存在
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static bool KeyExist(string key)
        {
            // This is an exact, case-sensitive match; Set and Get pass it an uppercased key, so a
            // direct caller must do the same.
            return DataList.Keys.Any(p => p == key);
        }
        /// <summary>
        /// 数据设置
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public static void Set(string key, object value)
        {
            // A null key throws here, since Set has no try block.
            var upkey = key.ToUpper();
            if (KeyExist(upkey))
            {
                DataList[upkey] = value;
            }
            else
            {
                DataList.Add(upkey, value);
            }
        }
        /// <summary>
        /// 获取数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key"></param>
        /// <returns></returns>
        public static T Get<T>(string key, T defaultValue)
        {
            try
            {
                var upkey = key.ToUpper();
                // Settings are only consulted for keys stored earlier with Set; an unknown key
                // returns defaultValue without reading them.
                if (KeyExist(upkey))
                {
                    object result = new object();
                    //注意实际开发中将应用程序修改为单实例运行，否则会出现每次修改存储值不对问题。
                    var val = AppHelper.GetAppSettingsValue(key);
                    //先从配置文件取，失败再从Session取。
                    if (val != null && val != "")
                    {
                        result = GetValue<T>(val);
                    }
                    else
                    {
                        result = GetValue<T>(DataList[upkey]);
                    }
                    return (T)result;
                }
                return defaultValue;
            }
            catch (Exception)
            {
                // Conversion failures land here as well: Get<int> on a stored "abc" makes
                // Convert.ToInt32 throw, and defaultValue is returned.
                return defaultValue;
            }


        }


        /// <summary>
        /// 获取取数数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <returns></returns>
        private static T GetValue<T>(object obj)
        {
            // Converts through Convert for int, bool, float, double, string and DateTime; "30"
            // with T = int gives 30.
            Type t = typeof(T);

            object result = new object();
            if (t == typeof(int))
            {
                result = Convert.ToInt32(obj);
            }
            else if (t == typeof(bool))
            {
                result = Convert.ToBoolean(obj);
            }
            else if (t == typeof(double) || t == typeof(float))
            {
                result = t == typeof(float) ? (object)Convert.ToSingle(obj) : Convert.ToDouble(obj);
            }
            else if (t == typeof(string))
            {
                result = obj.ToString();
            }
            else if (t == typeof(DateTime))
            {
                result = Convert.ToDateTime(obj);
            }
            return (T)result;
        }
    }
}
