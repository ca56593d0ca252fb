// Stand-in for the shop websites, which these machines cannot reach: an HTTP server on HttpListener,
// used as the HTTP proxy, so that every URL comes to it whatever its host. It answers with the bytes
// of the file under its folder named <host><path>?<query>, else of the one named <host><path>, else 404.
// Run it as: ShopSite.exe <folder> <port>
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace ShopSite
{
    public class Program
    {
        public static void Main(string[] args)
        {
            Start(args[0], int.Parse(args[1]));
            Console.WriteLine("ShopSite: serving " + args[0] + " as the HTTP proxy on port " + args[1]);
            Thread.Sleep(Timeout.Infinite);
        }

        public static void Start(string folder, int port)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://*:" + port + "/");
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                    Answer(folder, listener.GetContext());
            }) { IsBackground = true }.Start();
        }

        private static void Answer(string folder, HttpListenerContext context)
        {
            // A proxied request's RawUrl holds the whole URL.
            Uri url = new Uri(context.Request.RawUrl);
            string file = Path.Combine(folder, url.Host + url.AbsolutePath);
            if (File.Exists(file + url.Query))
                file += url.Query;
            if (File.Exists(file))
            {
                byte[] body = File.ReadAllBytes(file);
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
            }
            else
                context.Response.StatusCode = 404;
            context.Response.Close();
        }
    }
}
