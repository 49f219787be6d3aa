// Stand-in for the public server directory that WellaTo.Support talks to (its ServerBrowserService
// and update check): a small HTTP server on 127.0.0.1 (HttpListener) with an in-memory table.
//   POST ServerBrowser/Publish          stores the announced server under the caller's address
//   POST ServerBrowser/Remove           drops the caller's server on that port
//   POST ServerBrowser/List             the servers of that application and protocol, as JSON
//   GET  FileServe/GetLatestVersion/id  the version it was started with, as plain text
// Entries not announced again for 10 minutes are forgotten.
// Run: mono GameDirectory.exe [port, default 8089] [version, default 1.0.0.0]
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace GameDirectory
{
    public class GameDirectoryServer
    {
        private class Entry
        {
            public long Id;
            public string Key, AppName, Protocol, IpAddress, Name, Mode;
            public short Port, Clients, MaxClients;
            public bool Locked;
            public DateTime Seen;
        }

        private const string Failure = "{\"ErrorCode\":1,\"Message\":\"Bad request.\",\"Success\":false,\"Servers\":null}";
        private const string Done = "{\"ErrorCode\":0,\"Message\":null,\"Success\":true}";
        private readonly HttpListener memberListener = new HttpListener();
        private readonly string memberVersion;
        private readonly Dictionary<string, Entry> memberEntries = new Dictionary<string, Entry>();
        private long memberNextId = 1;

        public GameDirectoryServer(int port, string version)
        {
            memberVersion = version;
            memberListener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public void Start()
        {
            memberListener.Start();
            new Thread(Run) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            memberListener.Close();
        }

        private void Run()
        {
            // One request at a time on this thread, so the table needs no lock.
            while (true)
            {
                HttpListenerContext context;
                try { context = memberListener.GetContext(); }
                catch (Exception) { return; } // stopped
                try { Answer(context); }
                catch (Exception) { } // the caller went away
            }
        }

        private void Answer(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string path = request.Url.AbsolutePath;
            string reply = null, type = "application/json";
            if (path.StartsWith("/FileServe/GetLatestVersion/"))
            {
                reply = memberVersion;
                type = "text/plain";
            }
            else if (request.HttpMethod == "POST" && path.StartsWith("/ServerBrowser/"))
            {
                string body;
                using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
                // The client always parses the reply, so a bad request still gets JSON.
                try { reply = Handle(path.Substring("/ServerBrowser/".Length), ReadForm(body), request.RemoteEndPoint.Address.ToString()); }
                catch (Exception) { reply = Failure; }
            }

            HttpListenerResponse response = context.Response;
            if (reply == null) response.StatusCode = 404;
            byte[] data = Encoding.UTF8.GetBytes(reply ?? "");
            response.ContentType = type + "; charset=utf-8";
            response.ContentLength64 = data.Length;
            response.OutputStream.Write(data, 0, data.Length);
            response.Close();
        }

        private string Handle(string method, Dictionary<string, string> form, string ipAddress)
        {
            // A missing field throws, and the caller answers Failure.
            string appName = form["appName"], protocol = form["protocolVersion"];
            if (method == "List") return List(appName, protocol);
            string key = appName + "\n" + protocol + "\n" + ipAddress + "\n" + short.Parse(form["port"]);
            if (method == "Remove")
            {
                memberEntries.Remove(key);
                return Done;
            }
            if (method != "Publish") return Failure;

            Entry entry;
            if (!memberEntries.TryGetValue(key, out entry)) entry = new Entry { Id = memberNextId++, Key = key };
            entry.AppName = appName;
            entry.Protocol = protocol;
            entry.IpAddress = ipAddress;
            entry.Name = form["name"];
            entry.Mode = form["mode"];
            entry.Port = short.Parse(form["port"]);
            entry.Clients = short.Parse(form["clients"]);
            entry.MaxClients = short.Parse(form["maxClients"]);
            entry.Locked = bool.Parse(form["locked"]);
            entry.Seen = DateTime.UtcNow;
            memberEntries[key] = entry;
            return Done;
        }

        private string List(string appName, string protocol)
        {
            StringBuilder servers = new StringBuilder();
            foreach (Entry entry in new List<Entry>(memberEntries.Values))
            {
                if (DateTime.UtcNow - entry.Seen > TimeSpan.FromMinutes(10))
                {
                    memberEntries.Remove(entry.Key);
                    continue;
                }
                if (entry.AppName != appName || entry.Protocol != protocol) continue;
                if (servers.Length > 0) servers.Append(',');
                servers.AppendFormat("{{\"Clients\":{0},\"Id\":{1},\"IpAddress\":{2},\"Locked\":{3},\"MaxClients\":{4},\"Mode\":{5},\"Name\":{6},\"Port\":{7}}}",
                    entry.Clients, entry.Id, Json(entry.IpAddress), entry.Locked ? "true" : "false", entry.MaxClients, Json(entry.Mode), Json(entry.Name), entry.Port);
            }
            return "{\"ErrorCode\":0,\"Message\":null,\"Success\":true,\"Servers\":[" + servers + "]}";
        }

        /// <summary>
        /// Reads key=value&amp;... with percent-escaped keys and values.
        /// </summary>
        private static Dictionary<string, string> ReadForm(string body)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            foreach (string pair in body.Split('&'))
            {
                int split = pair.IndexOf('=');
                if (split < 0) continue;
                form[Unescape(pair.Substring(0, split))] = Unescape(pair.Substring(split + 1));
            }
            return form;
        }

        private static string Unescape(string text)
        {
            return Uri.UnescapeDataString(text.Replace('+', ' '));
        }

        private static string Json(string text)
        {
            if (text == null) return "null";
            StringBuilder result = new StringBuilder("\"");
            foreach (char c in text)
            {
                if (c == '"' || c == '\\') result.Append('\\').Append(c);
                else if (c < ' ') result.AppendFormat("\\u{0:x4}", (int)c);
                else result.Append(c);
            }
            return result.Append('"').ToString();
        }
    }

    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8089;
            string version = args.Length > 1 ? args[1] : "1.0.0.0";
            new GameDirectoryServer(port, version).Start();
            Console.WriteLine("Game directory stand-in on http://127.0.0.1:{0}/ (version {1}); stop it with Ctrl+C.", port, version);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
