// Stands in for the game's server at FunctionSwitch.URL_Http: the activity and notice list (zlib JSON),
// the server time for claims (Unix seconds) and the march board, served on 127.0.0.1 from server-data.json.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Ionic.Zlib;
using Newtonsoft.Json.Linq;

namespace GameServerStub
{
    public static class GameServer
    {
        static HttpListener s_listener;
        static string s_url;

        public static string Start()
        {
            if (s_listener != null) return s_url;
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            s_url = "http://127.0.0.1:" + port + "/";
            s_listener = new HttpListener();
            s_listener.Prefixes.Add(s_url);
            s_listener.Start();
            var listener = s_listener;
            new Thread(() => Serve(listener)) { IsBackground = true }.Start();
            return s_url;
        }

        public static void Stop()
        {
            s_listener?.Close();
            s_listener = null;
        }

        static void Serve(HttpListener listener)
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); } catch { return; }
                string form = new StreamReader(ctx.Request.InputStream).ReadToEnd();
                var data = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "GameServer", "server-data.json")));
                byte[] body;
                if (ctx.Request.Url.AbsolutePath.EndsWith("/march"))
                    body = ZlibStream.CompressString(data["march"].ToString());
                else if (form.Contains("appid="))
                    body = ZlibStream.CompressString(data["activities"].ToString());
                else
                    body = Encoding.UTF8.GetBytes(DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString());
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
            }
        }
    }
}
