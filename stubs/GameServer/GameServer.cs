// Stand-in for the game's servers (config, resource server, login service, server list, the stats
// log the client sends to named hosts, the game's HTTP endpoints). It keeps its state in memory and
// answers from the requests and that state. It listens on 127.0.0.1 only.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using LitJson;

namespace GameServer
{
    public class Server : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly string assetsRoot;
        readonly object gate = new object();
        public int Port { get; }
        public string BaseUrl => "http://127.0.0.1:" + Port;

        /// <summary>The app version the config asks for; an older client is told to upgrade.</summary>
        public string AppVersion = "1.0.0";
        /// <summary>The game servers the list offers: id, name, status (0 not open, 1 maintenance, 2 open), open time, new flag.</summary>
        public readonly List<GameServerEntry> Servers = new List<GameServerEntry>
        {
            new GameServerEntry { id = "1", name = "S1", status = 2, isnew = 1 },
            new GameServerEntry { id = "2", name = "S2", status = 1 },
            new GameServerEntry { id = "3", name = "S3", status = 0, openAt = "2027-01-01 10:00" },
        };
        /// <summary>Every request to a named host (the stats log): host and path with query.</summary>
        public readonly List<string> HostRecords = new List<string>();
        /// <summary>The notices the notice server gives the client's post panel.</summary>
        public readonly NoticeBoard Notices = new NoticeBoard();
        readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
        readonly Dictionary<string, Func<Request, JsonData>> routes = new Dictionary<string, Func<Request, JsonData>>();

        public class GameServerEntry { public string id, name, openAt = "", areaFlag = "", areaName = ""; public int status, isnew; }
        public class Account { public long pid; public string uid, token; }
        public class Request { public string Path; public Dictionary<string, string> Query; public JsonData Body; public Account Account; }

        public Server(int port, string assetsRoot)
        {
            Port = port;
            this.assetsRoot = assetsRoot;
            listener.Prefixes.Add(BaseUrl + "/");
            Game = GameRoutes.Register(this);
        }

        /// <summary>The game's endpoints and the players they hold.</summary>
        public readonly GameRoutes Game;

        /// <summary>Adds a game endpoint (POST /game/{path}) answering JSON.</summary>
        public void Route(string path, Func<Request, JsonData> handler) => routes[path] = handler;

        public void Start()
        {
            listener.Start();
            new Thread(Loop) { IsBackground = true, Name = "GameServer" }.Start();
        }

        public void Dispose() { try { listener.Stop(); listener.Close(); } catch (ObjectDisposedException) { } }

        void Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        void Handle(HttpListenerContext context)
        {
            int status = 200;
            byte[] body;
            try
            {
                lock (gate) body = Answer(context.Request, out status);
            }
            catch (Exception e)
            {
                status = 500;
                body = Encoding.UTF8.GetBytes(e.Message);
            }
            try
            {
                context.Response.StatusCode = status;
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
            catch (Exception) { }
        }

        static Dictionary<string, string> ParseQuery(string query)
        {
            var d = new Dictionary<string, string>();
            foreach (string pair in (query ?? "").TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] kv = pair.Split('=', 2);
                d[Uri.UnescapeDataString(kv[0])] = kv.Length > 1 ? Uri.UnescapeDataString(kv[1].Replace('+', ' ')) : "";
            }
            return d;
        }

        static byte[] Json(JsonData d) => Encoding.UTF8.GetBytes(d.ToJson());
        internal static JsonData Obj() { var d = new JsonData(); d.SetJsonType(JsonType.Object); return d; }
        internal static JsonData Arr() { var d = new JsonData(); d.SetJsonType(JsonType.Array); return d; }

        byte[] Answer(HttpListenerRequest request, out int status)
        {
            status = 200;
            string path = request.Url.AbsolutePath;
            var query = ParseQuery(request.Url.Query);
            if (path.StartsWith("/_host/"))
            {
                // A request the client meant for a named host: recorded, answered ok.
                HostRecords.Add(path.Substring("/_host/".Length) + request.Url.Query);
                return Encoding.UTF8.GetBytes("ok");
            }
            switch (path)
            {
                case "/config": return Json(Config());
                case "/serverlist": return Json(ServerList());
                case "/login": return Json(Login(query));
                case "/assets/catalog.json": return Json(Catalog());
                case "/notice": return Json(Notices.ToJson());
            }
            if (path.StartsWith("/assets/"))
            {
                // /assets/{version}/{bundle}: the bundle as the resource root holds it now.
                string[] parts = path.Substring("/assets/".Length).Split('/', 2);
                string file = parts.Length == 2 ? Path.Combine(assetsRoot, parts[1]) : null;
                if (file != null && File.Exists(file) && Path.GetFullPath(file).StartsWith(Path.GetFullPath(assetsRoot))) return File.ReadAllBytes(file);
                status = 404;
                return Encoding.UTF8.GetBytes("no such bundle");
            }
            if (path.StartsWith("/game/"))
            {
                string name = path.Substring("/game/".Length);
                var req = new Request { Path = name, Query = query };
                using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                {
                    string text = reader.ReadToEnd();
                    req.Body = text.Length > 0 ? JsonMapper.ToObject(text) : Obj();
                }
                if (!routes.TryGetValue(name, out var handler)) return Json(Error(404, "no such endpoint " + name));
                string token = req.Body.IsObject && req.Body.ContainsKey("token") ? (string)req.Body["token"] : query.GetValueOrDefault("token");
                req.Account = accounts.Values.FirstOrDefault(a => a.token == token && token != null);
                return Json(handler(req));
            }
            status = 404;
            return Encoding.UTF8.GetBytes("not found");
        }

        public static JsonData Error(int code, string message) { var d = Obj(); d["code"] = code; d["msg"] = message; return d; }

        JsonData Config()
        {
            var d = Obj();
            var assetVersion = Obj();
            assetVersion["url"] = BaseUrl + "/assets";
            d["assetVersion"] = assetVersion;
            d["appVersion"] = AppVersion;
            d["appUrl"] = BaseUrl + "/app";
            d["login"] = BaseUrl + "/login";
            d["serverList"] = BaseUrl + "/serverlist";
            d["webChargeUrl"] = BaseUrl + "/charge?from=client";
            d["itunesFlag"] = "0";
            d["noticeServer"] = BaseUrl + "/notice";
            return d;
        }

        /// <summary>The open servers first in the recommended list; each carries its HTTP base.</summary>
        JsonData ServerList()
        {
            var d = Obj();
            var list = Arr();
            var recommend = Arr();
            foreach (GameServerEntry s in Servers)
            {
                var e = Obj();
                e["id"] = s.id; e["name"] = s.name; e["status"] = s.status; e["openAt"] = s.openAt;
                e["isnew"] = s.isnew; e["areaFlag"] = s.areaFlag; e["areaName"] = s.areaName;
                e["url"] = BaseUrl + "/game";
                list.Add(e);
                if (s.status >= 2) recommend.Add(s.id);
            }
            d["recommond"] = recommend;
            d["list"] = list;
            return d;
        }

        /// <summary>A token for the account named by uid (its pid is 0 until it has a player); an empty uid gets none.</summary>
        JsonData Login(Dictionary<string, string> query)
        {
            string uid = query.GetValueOrDefault("uid") ?? "";
            var d = Obj();
            if (uid.Length == 0)
            {
                d["code"] = 1; d["token"] = "";
                return d;
            }
            if (!accounts.TryGetValue(uid, out Account account))
                accounts[uid] = account = new Account { uid = uid };
            account.token = Guid.NewGuid().ToString("N");
            var a = Obj();
            a["id"] = uid;
            a["pid"] = account.pid;
            d["code"] = 0;
            d["account"] = a;
            d["token"] = account.token;
            d["unionid"] = uid;
            d["access_token"] = account.token;
            return d;
        }

        /// <summary>The resource root's bundles; a bundle's version is its file's last write time.</summary>
        JsonData Catalog()
        {
            var d = Obj();
            var assets = Arr();
            long newest = 0;
            foreach (string file in Directory.GetFiles(assetsRoot, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
            {
                string name = Path.GetRelativePath(assetsRoot, file).Replace('\\', '/');
                if (name == "catalog.json") continue;
                long version = long.Parse(File.GetLastWriteTimeUtc(file).ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));
                newest = Math.Max(newest, version);
                var n = Obj();
                n["tid"] = 0; n["AssetName"] = name.ToLowerInvariant(); n["AssetVersion"] = version.ToString(); n["DefaultAsset"] = "";
                assets.Add(n);
            }
            d["Version"] = newest.ToString();
            d["assets"] = assets;
            return d;
        }
    }

    public static class Program
    {
        /// <summary>GAME_SERVER_PORT (default 8931) and GAME_SERVER_ASSETS (default the app's shipped bundles).</summary>
        public static void Main(string[] args)
        {
            int port = int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT"), out int p) ? p : 8931;
            string assets = Environment.GetEnvironmentVariable("GAME_SERVER_ASSETS") ?? Path.Combine("Assets", "StreamingAssets", "assetbundles");
            using var server = new Server(port, Path.GetFullPath(assets));
            server.Start();
            Console.WriteLine("Game server on " + server.BaseUrl + ", resources from " + Path.GetFullPath(assets));
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
