using System;
using System.Net;

namespace JaltaVio.OTSClient.Utils.Net
{
    /// <summary>
    /// 带 Cookie 的 WebClient
    /// </summary>
    public class WebClientHelper : WebClient
    {
        public CookieContainer CookieContainer { get; private set; }

        public string ContentType { get; set; }

        public WebClientHelper(CookieContainer cookies)
        {
            CookieContainer = cookies;
        }

        protected override WebRequest GetWebRequest(Uri address)
        {
            var request = base.GetWebRequest(address);
            if (request is HttpWebRequest http)
            {
                http.CookieContainer = CookieContainer;
                if (!string.IsNullOrEmpty(ContentType)) http.ContentType = ContentType;
            }
            return request;
        }
    }
}
