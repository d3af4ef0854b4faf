/*
 * Keeps a process-wide session store split into two dictionaries: objects, which are saved to a
 * local file after each object Set, and bitmaps, which stay in memory. Get picks the table by
 * whether the requested type's name contains "BITMAP". Reads and writes lock the dictionary they
 * touch, and keys are compared exactly, so case matters.
 */
using JaltaVio.OTSClient.Model.App.AppModel;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using JaltaVio.OTSClient.Utils;
namespace JaltaVio.OTSClient.AppData
{
    public static class SessionData
    {
        /// <summary>
        /// This field is public, so outside code can change it without the lock or the file save.
        /// </summary>
        public static Dictionary<string, object> DataList = new Dictionary<string, object>();

        public static Dictionary<string, Bitmap> BitMapList = new Dictionary<string, Bitmap>();
        /// <summary>
        /// SESSION暂存路径
        /// </summary>
        private static string SessionDataPath = AppHelper.MapPath("OTSClientData\\SessionData.ots");


        /// <summary>
        /// 图片数据设置
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public static void Set(string key, Bitmap value)
        {
            lock (BitMapList)
            {
                if (BitmapKeyExist(key))
                {
                    BitMapList[key] = value;
                }
                else
                {
                    BitMapList.Add(key, value);
                }
            }
        }
        /// <summary>
        /// 数据设置
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public static void Set(string key, object value)
        {
            lock (DataList)
            {
                if (KeyExist(key))
                {
                    DataList[key] = value;
                }
                else
                {
                    DataList.Add(key, value);
                }
                // The whole object table is saved on every call, inside the lock, so other callers
                // of this table wait for the write.
                FileHelper.SaveLoaclFile(SessionDataPath, DataList, "SessionData");
            }
        }
        /// <summary>
        /// 数据设置（图片放入图片表）
        /// </summary>
        public static void Set<T>(string key, T value)
        {
            // A value whose static type is not Bitmap but which is a Bitmap at run time, such as
            // an Image variable, is sent to the image table by this test.
            if (value is Bitmap bitmap) Set(key, bitmap); else Set(key, (object)value);
        }
        /// <summary>
        /// 获取数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key"></param>
        /// <returns></returns>
        public static T Get<T>(string key)
        {
            #region 图片
            // This is a name test, so any type whose name contains "bitmap" in any case reads from
            // the image table.
            if (typeof(T).Name.ToUpper().Contains("BITMAP"))
            {
                lock (BitMapList)
                {
                    if (BitmapKeyExist(key))
                    {
                        return (T)(object)BitMapList[key];
                    }
                    return default(T);
                }
            }
            #endregion
            #region 数据
            lock (DataList)
            {
                if (DataList==null)
                {
                    // The object table is reloaded from the session file only when the field is
                    // null.
                    DataList = FileHelper.LoadLoaclFile<Dictionary<string, object>>(SessionDataPath, "SessionData");//读取SESSION
                }
                if (KeyExist(key))
                {
                    // A direct cast, so a boxed value must be read back as its exact stored type;
                    // an int read back as long throws InvalidCastException.
                    return (T)DataList[key];
                }
                return default(T);
            }
            #endregion
        }
        public static Dictionary<string, object> GetAll()
        {
            // Returns the live dictionary, not a copy.
            return DataList;
        }
        /// <summary>
        /// 获取数据并移除
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key"></param>
        /// <returns></returns>
        public static T GetAndRemove<T>(string key)
        {
            var result = Get<T>(key);
            // Remove only touches the object table, so a bitmap read this way stays in the image
            // table.
            Remove(key);
            return result;
        }
        /// <summary>
        /// 关键字是否存在
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static bool KeyExist(string key)
        {
            return DataList.Keys.Any(p => p == key);
        }
        /// <summary>
        /// 关键字是否存在
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static bool BitmapKeyExist(string key)
        {
            return BitMapList.Keys.Any(p => p == key);
        }
        /// <summary>
        /// 移除关键字
        /// </summary>
        /// <param name="key"></param>
        public static void Remove(string key)
        {
            // Removing does not rewrite the session file; the change reaches disk on the next
            // object Set.
            lock (DataList)
            {
                if (KeyExist(key))
                {
                    DataList.Remove(key);
                }
            }
        }
        /// <summary>
        /// 清空当前session中的所有值
        /// </summary>
        public static void Clear()
        {
            lock (DataList)
            {
                // Only the object table is cleared; bitmaps remain, and the file keeps the old
                // entries until the next object Set.
                DataList.Clear();
            }
        }
    }
}
