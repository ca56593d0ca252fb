/*
 * Downloads a page as text through one of three .NET HTTP clients, HttpWebRequest, WebClient or
 * WebRequest, and decodes the body with the encoding the caller names. The three methods share no
 * state, and each disposes its response, reader or client before it returns. A failed request or
 * an unknown encoding name reaches the caller as the framework's exception.
 */
using System.IO;
using System.Net;
using System.Text;

namespace ImgDownMethod
{
    public class WebHtml
    {
        /// <summary>
        /// 通过HttpWebRequest获取网页数据
        /// </summary>
        public static string GetHttpWebRequest(string url, string encoding)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.GetEncoding(encoding)))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// 通过WebClient获取网页数据
        /// </summary>
        public static string GetWebClient(string url, string encoding)
        {
            using (WebClient client = new WebClient())
            {
                // The named encoding is applied to the raw bytes, so any charset the server
                // declares plays no part.
                return Encoding.GetEncoding(encoding).GetString(client.DownloadData(url));
            }
        }

        /// <summary>
        /// 通过WebRequest获取网页数据
        /// </summary>
        public static string GetWebRequest(string url, string encoding)
        {
            WebRequest request = WebRequest.Create(url);
            using (WebResponse response = request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.GetEncoding(encoding)))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
