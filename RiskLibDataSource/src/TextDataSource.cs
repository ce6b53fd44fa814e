/*
 * Lets text-based data sources fetch a web page as a string. Downloads use a client that unpacks
 * compressed replies, are retried on failure, and report each step through StatusEvent.
 */
using System;
using System.Text;
using System.Net;
using RiskLib;

namespace RiskLib.DataSource
{
    public abstract class TextDataSource : FileDataSource
    {
        /// <summary>
        /// A WebClient that asks for gzip and deflate replies and unpacks them.
        /// </summary>
        private class DecompressingWebClient : WebClient
        {
            /// <summary>
            /// Only HTTP requests get automatic gzip and deflate decoding; other request types come
            /// back unchanged.
            /// </summary>
            protected override WebRequest GetWebRequest(Uri address)
            {
                WebRequest request = base.GetWebRequest(address);
                if (request is HttpWebRequest http)
                    http.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
                return request;
            }
        }

        protected string GetWebPage(string url)
        {
            // With no cookies, the request goes out without the browser-style headers.
            return GetWebPage(url, "");
        }

        protected string GetWebPage(string url, string cookies)
        {
            // Three tries: the check sees 3, 2 and 1, then stops at 0. A successful download
            // returns from inside the loop; each exception is reported and the next try begins, so
            // three failures end in an empty string.
            int tries = 3;
            bool success = false, failure = false;

            while(!success && !failure && tries-- > 0)
            {
				try
				{
					using WebClient c = new DecompressingWebClient();
					// The browser-style headers are sent only when cookies are given; a plain
					// request carries none but the Accept-Encoding that the client adds itself.
					if (cookies.Length > 0)
					{
						c.Headers.Add("Cookie", cookies);
						c.Headers.Add("Accept", "image/gif, image/x-xbitmap, image/jpeg, image/pjpeg, application/vnd.ms-excel, application/vnd.ms-powerpoint, application/msword, application/x-shockwave-flash, */*");
						c.Headers.Add("Accept-Encoding", "gzip, deflate");
						c.Headers.Add("Accept-Language", "en-us");
						c.Headers.Add("User-Agent", "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.0; .NET CLR 2.0.50727)");
					}
					while(!success && !failure)
					{
						SendMessage("Getting " + url);
						string result = c.DownloadString(url);
						SendMessage("Got web page " + url);
						return result;
					}
				}
				catch (WebException wex)
				{
					SendMessage("GetWebPage " + wex.Message + ". " + url);
				}
				catch (Exception ex)
				{
					SendMessage("GetWebPage " + ex.Message + ". " + url);
				}
            }
			// An empty string here means every try failed, which callers cannot tell apart from an
			// empty page.
			return "";
        }
    }

}
