/*
 * Keeps one shared CookieContainer for web requests and mirrors it to a file under the application
 * data folder. Reading is lazy: GetCookies loads from disk only when the container is null or
 * empty. AddCookie, RefreshCookies and ClearCookie each write the whole container back through
 * SaveLoaclCookies. Conversion to and from bytes goes through extension methods. Errors in either
 * direction are logged and swallowed, so callers never see them.
 */
using JaltaVio.OTSClient.Utils.Extend;
using JaltaVio.OTSClient.Utils.Json;
using System;
using System.Net;
using System.IO;

namespace JaltaVio.OTSClient.Utils.Net
{
    /// <summary>
    /// Cookie 帮助类
    /// </summary>
    public static class CookiesHelper
    {
        #region 属性

        /// <summary>
        /// CookieContainer
        /// </summary>
        public static CookieContainer Cookies { get; set; } = new CookieContainer();

        /// <summary>
        /// Cookies保存在本地的路径
        /// </summary>
        public static string CookiesPath = AppHelper.MapPath("OTSClientData\\CookieData.ots");

        #endregion

        #region 方法

        /// <summary>
        /// 获取指定Uri的Cookie并JSON序列化
        /// </summary>
        /// <returns></returns>
        public static string GetCookieStr(Uri uri)
        {
            return Cookies.GetCookies(uri).ToJson();
        }

        /// <summary>
        /// 获取 Web 访问的 Cookie
        /// </summary>
        public static CookieContainer GetCookies()
        {
            // An empty container counts as not yet loaded, so a session that holds no cookies
            // rereads the file on every call.
            if (Cookies == null || Cookies.Count == 0)
            {
                LoadLoaclCookies();
            }
            return Cookies;
        }

        /// <summary>
        /// 对 Web 访问添加 Cookie
        /// </summary>
        /// <param name="cookie"></param>
        public static void AddCookie(Uri uri, Cookie cookie)
        {
            if (Cookies == null || Cookies == new CookieContainer())
            {
                CreateCookies();
            }
            Cookies.Add(uri, cookie);
            // Each added cookie triggers a full rewrite of the file, not an append.
            SaveLoaclCookies();
        }

        /// <summary>
        /// 根据传入的 CookieContainer 对象刷新 Cookies
        /// </summary>
        /// <param name="newCookies"></param>
        public static void RefreshCookies(CookieContainer newCookies)
        {
            Cookies = newCookies;
            // A null argument falls back to whatever was last saved on disk, and the reloaded
            // container is then written straight back.
            if (Cookies == null)
            {
                LoadLoaclCookies();
            }
            SaveLoaclCookies();
        }

        /// <summary>
        /// 创建 New Cookie
        /// </summary>
        public static void CreateCookies()
        {
            ClearCookie();
        }

        /// <summary>
        /// 清空 Cookie
        /// </summary>
        public static void ClearCookie()
        {
            Cookies = new CookieContainer();
            SaveLoaclCookies();
        }

        /// <summary>
        /// OTS Cookies 对象保存到本地
        /// </summary>
        private static void SaveLoaclCookies()
        {
            try
            {
                byte[] cookiesBytes = Cookies.ObjectToBytes();
                if (!Directory.Exists(Path.GetDirectoryName(CookiesPath)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(CookiesPath));
                }
                if (!File.Exists(CookiesPath))
                {
                    // Disposing the returned stream releases this process's handle, so the file
                    // exists but is not held open when the in-use check runs.
                    File.Create(CookiesPath).Dispose();
                }
                // When the file is busy or serialization yields no bytes, the write is skipped
                // without logging and the previous file contents stay in place.
                if (!FileHelper.IsFileInUseByWinAPI(CookiesPath) && cookiesBytes != null && cookiesBytes.Length > 0)
                {
                    File.WriteAllBytes(CookiesPath, cookiesBytes);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrorLog("SaveLoaclCookies()", ex);
            }
        }

        private static void LoadLoaclCookies()
        {
            try
            {
                if (Cookies == null || Cookies == new CookieContainer())
                {
                    Cookies = new CookieContainer();
                }
                if (!Directory.Exists(Path.GetDirectoryName(CookiesPath)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(CookiesPath));
                }
                if (!File.Exists(CookiesPath))
                {
                    File.Create(CookiesPath).Dispose();
                }

                byte[] cookiesBytes = File.ReadAllBytes(CookiesPath);
                // A freshly created file reads as zero bytes, so on first run the container is
                // left as it is.
                if (cookiesBytes != null && cookiesBytes.Length > 0)
                {
                    // If the cast or the conversion throws, the catch below logs it and Cookies
                    // keeps its prior value, because the assignment never happens.
                    Cookies = (CookieContainer)cookiesBytes.BytesToObject();
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrorLog("LoadLoaclCookies()", ex);
            }
        }
        #endregion

    }
}
