/*
 * Uploads a file or image to an OTS host over HTTP and returns the server-side path, or an empty
 * string on failure. Three public entry points accept a file path, a Bitmap or a Base64 string.
 * Each converts its input to Base64, picks an extension and an image flag, and hands off to
 * UploadFile. UploadFile builds a signed URL through OpenToOTS from the "UploadFileToOTSHost" app
 * setting, posts the URL-encoded Base64 as a form body and deserializes the JSON reply. Every step
 * swallows exceptions, so callers see failure only as an empty result.
 */
using JaltaVio.OTSClient.Model.Api.OTSBusiness;
using JaltaVio.OTSClient.Utils;
using JaltaVio.OTSClient.Utils.Extend;
using JaltaVio.OTSClient.Utils.Json;
using JaltaVio.OTSClient.Utils.Net;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Text;

namespace JaltaVio.OTSClient.Facade.OTSBusiness
{
    /// <summary>
    /// 上传文件到OTS
    /// </summary>
    public class UploadFileToOTS
    {
        #region 公有函数

        /// <summary>
        /// 第一种方式 上传文件
        /// 通过文件路径方式
        /// </summary>
        /// <param name="path">文件路径，一定是全路径带文件名</param>
        public static string UploadFileByPath(string path)
        {
            // Stays empty unless the server reports status 1, and also when any step throws, since
            // the catch below discards the exception.
            string serverPath = string.Empty;
            try
            {
                //ext files files字符串\ fileExt字符串(图片为png)
                string fileExt = Path.GetExtension(path).Replace(".", "").ToLower();

                //根据路径，判断是不是 图片  用于服务端使用ImageByte判断
                bool isPic = IsPic(path);

                //将文件转为Base64
                string fileBase64 = path.FileToBase64();

                // The extension is taken without the dot and lowercased, so "C:\a\Report.PDF"
                // gives "pdf". It reaches the server only when isPic is false.
                var serverReObj = UploadFile(isPic, fileExt, fileBase64);

                if (serverReObj.status == 1)
                {
                    serverPath = serverReObj.data.filePathUploaded;
                }
            }
            catch (Exception ex) { }

            return serverPath;
        }


        /// <summary>
        /// 第二种方式 上传文件
        /// 通过Bitmap方式
        /// </summary>
        public static string UploadFileByBitmap(Bitmap bitmap)
        {
            string serverPath = string.Empty;
            try
            {
                //将图片 转为Base64
                string fileBase64 = bitmap.BitmapToBase64();

                //ext files files字符串\ fileExt字符串(图片为png)
                string fileExt = "png";

                // A Bitmap always takes the image path, so the form field is imageStr and the
                // extension sent is png.
                bool isPic = true;

                var serverReObj = UploadFile(isPic, fileExt, fileBase64);

                if (serverReObj.status == 1)
                {
                    serverPath = serverReObj.data.filePathUploaded;
                }
            }
            catch (Exception ex) { }

            return serverPath;
        }


        /// <summary>
        /// 第三种方式 上传文件
        /// 通过 图片的Base64的字符串
        /// </summary>
        public static string UploadFileByPicBase64(string picBase64Str)
        {
            string serverPath = string.Empty;
            try
            {
                //ext files files字符串\ fileExt字符串(图片为png)
                string fileExt = "png";

                // The Base64 text is forwarded as is; its content is not decoded or checked here.
                var serverReObj = UploadFile(true, fileExt, picBase64Str);

                if (serverReObj.status == 1)
                {
                    serverPath = serverReObj.data.filePathUploaded;
                }
            }
            catch (Exception ex) { }

            return serverPath;
        }
        #endregion

        #region 私有函数
        /// <summary>
        /// 通过 http请求 上传文件
        /// </summary>
        private static UploadFileReturnModel UploadFile(bool isPic, string par, string fileBase64)
        {
            // Holds a form template with a {0} slot for the payload. Images use the imageStr field
            // with a fixed png extension, and other files use streamStr with the caller's
            // extension.
            string requestBody = string.Empty;
            UploadFileToOTSParamModel paramObj = new UploadFileToOTSParamModel();
            UploadFileReturnModel reObj = new UploadFileReturnModel();
            string resultXml = string.Empty;
            try
            {
                if (isPic)
                {
                    requestBody = "imageStr={0}&extName=png";
                }
                else
                {
                    requestBody = "streamStr={0}&extName=" + par;
                }

                using (WebClient wc = new WebClient())
                {
                    //添加请求头
                    wc.Encoding = Encoding.UTF8;
                    wc.Headers["Content-Type"] = "application/x-www-form-urlencoded";

                    #region 构造请求Body
                    paramObj.Body = fileBase64;
                    // The tenant passed here is fixed, so OpenToOTS always signs with its default
                    // key on this path.
                    string url = OpenToOTS(AppHelper.GetAppSettingsValue("UploadFileToOTSHost"), "cate");
                    // Base64 text can contain '+', '/' and '=', which form encoding would
                    // otherwise alter, so the payload is URL-encoded before it fills the {0} slot.
                    string reqBody = requestBody.StrFormat(WebUtility.UrlEncode(paramObj.Body));

                    // Blocks until the server replies. A network failure or error status throws a
                    // WebException, and the outer catch then returns the default model created
                    // above.
                    string res = wc.UploadString(url, "POST", reqBody);

                    reObj = res.ToObject<UploadFileReturnModel>();
                    #endregion
                }

            }
            catch { }

            // On failure this is the freshly constructed model, whose status the public callers
            // compare with 1.
            return reObj;
        }

        /// <summary>
        /// 打开OTS的接口
        /// </summary>
        private static string OpenToOTS(string OTSHost, string tenant)
        {
            // Produces the signed single sign-on URL, or an empty string if building it throws.
            string url = "";
            try
            {
                string userId = "stu1";
                string role = "student";
                string action = "uploadImageByClient";
                long timestamp = GetTimeStamp();
                string key = "YOUR_SIGNING_KEY";//关键字
                if (tenant == "lanbeno")
                {
                    key = "YOUR_TENANT_SIGNING_KEY";
                }

                // The signature is the lowercased MD5 of userId, role, timestamp, action and key,
                // concatenated in that order. The query string carries the same values except the
                // key, in a different order.
                string st = SecurityHelper.GetStrMD5(userId + role + timestamp.ToString() + action + key).ToLower();

                //嵌入OTS的页面的地址
                string otsAddress = string.Format("{0}/auth/ots", OTSHost);

                string ssoParam = "?sso=checkmd5";//单点登录

                string tenantParam = string.Format("&tenant={0}", tenant);//学校编码

                string useridParam = string.Format("&userId={0}", userId);//用户编码

                string timestampParam = string.Format("&timestamp={0}", timestamp);//时间戳

                string actionParam = string.Format("&action={0}", action);//界面名称

                string roleParam = string.Format("&role={0}", role);//角色

                string stParam = string.Format("&st={0}", st);


                // Resulting shape:
                // {host}/auth/ots?sso=checkmd5&tenant=..&userId=..&role=..&action=..&timestamp=..&st=..
                url = string.Format("{0}{1}{2}{3}{4}{5}{6}{7}", otsAddress, ssoParam, tenantParam, useridParam, roleParam, actionParam, timestampParam, stParam);


            }
            catch { }

            return url;
        }

        /// <summary>
        /// 获取当前时间戳
        /// </summary>
        private static long GetTimeStamp()
        {
            // Milliseconds since the Unix epoch in UTC, truncated by the cast; 1.5 seconds past
            // the epoch gives 1500. One value feeds both the signature and the timestamp
            // parameter, so they agree.
            TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
            return (long)ts.TotalMilliseconds;
        }

        /// <summary>
        /// 判断 文件是不图片 
        /// true 图片 false 不是图片
        /// </summary>
        private static bool IsPic(string path)
        {
            bool flag = false;

            try
            {
                // Image.FromFile keeps the file open until the image is disposed, which the using
                // block handles.
                using (Image img = Image.FromFile(path))
                {
                    // Only a JPEG raw format sets the flag. A PNG, any other format, or a file
                    // that cannot be loaded (the exception is swallowed) yields false and goes
                    // through the stream path.
                    if (img.RawFormat.Equals(ImageFormat.Jpeg))
                    {
                        flag = true;
                    }
                }
            }
            catch { }

            return flag;
        }
        #endregion
    }
}
