// Stand-in for the game's web server (account API, gift codes, purchase reports): HTTP on 127.0.0.1 in this process, accounts in memory.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Web;

public static class GameServer
{
    /// <summary>Transaction ids reported by the store's purchases, in order.</summary>
    public static List<string> purchaseReports = new List<string>();

    private static readonly string[] DataFields = { "total_coin", "hero_level", "player_sword_level", "player_shuriken_level",
        "player_skill1_level", "player_skill2_level", "player_skill3_level", "num_of_shuriken" };
    private static readonly object _lock = new object();
    private static string _url;
    private static readonly List<Account> _accounts = new List<Account>();
    private static readonly Dictionary<string, int[]> _giftCodes = new Dictionary<string, int[]>(StringComparer.OrdinalIgnoreCase); // code → {coins, starter}

    private class Account
    {
        public string id, gameId, username, email, pass;
        public JsonObject userData = new JsonObject();
    }

    /// <summary>Starts once on a free port and returns its base URL, e.g. "http://127.0.0.1:PORT/".</summary>
    public static string Start()
    {
        lock (_lock)
        {
            if (_url != null) return _url;
            LoadGiftCodes();
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string url = "http://127.0.0.1:" + port + "/";
            var listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            new Thread(() => Serve(listener)) { IsBackground = true, Name = "GameServer" }.Start();
            return _url = url;
        }
    }

    private static void LoadGiftCodes()
    {
        string path = Path.Combine(AppContext.BaseDirectory, "giftcodes.txt");
        if (!File.Exists(path)) return;
        foreach (string line in File.ReadAllLines(path))
        {
            string[] f = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (f.Length == 3 && int.TryParse(f[1], out int coins) && int.TryParse(f[2], out int starter))
                _giftCodes[f[0]] = new[] { coins, starter };
        }
    }

    private static void Serve(HttpListener listener)
    {
        while (true)
        {
            HttpListenerContext ctx = listener.GetContext();
            int status = 200;
            string body;
            try
            {
                NameValueCollection f = HttpUtility.ParseQueryString(ctx.Request.Url.Query);
                using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) f.Add(HttpUtility.ParseQueryString(reader.ReadToEnd()));
                body = Handle(ctx.Request.Url.AbsolutePath.Trim('/').Split('/'), f);
                if (body == null) { status = 404; body = "Not Found"; }
            }
            catch (Exception e) { status = 500; body = e.Message; }
            try
            {
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                ctx.Response.StatusCode = status;
                ctx.Response.ContentType = body.StartsWith("{") ? "application/json" : "text/plain";
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
            catch (Exception) { }   // the client went away
        }
    }

    /// <summary>Answers one request: path segments and the merged query and form fields. Null for an unknown address.</summary>
    private static string Handle(string[] p, NameValueCollection f)
    {
        if (p.Length == 1 && p[0] == "giftcode") return f["act"] == "submit" ? GiftCode(f["giftcodeid"], f["isusedstarter"]) : null;
        if (p.Length == 1 && p[0] == "iap")
        {
            if (f["act"] != "reportpurchase") return null;
            lock (purchaseReports) purchaseReports.Add(f["transactionid"]);
            return new JsonObject { ["errorcode"] = 1 }.ToJsonString();
        }
        if (p.Length < 3 || p[0] != "api") return null;
        string gameId = p[2];
        switch (p[1])
        {
            case "register":
                if (p.Length != 3) return null;
                if (string.IsNullOrWhiteSpace(f["username"]) || string.IsNullOrEmpty(f["user_pass"])) return Answer(0, "Username and password are required");
                if (Find(gameId, f["username"]) != null) return Answer(0, "Username already exists");
                var a = new Account {
                    id = (_accounts.Count + 1).ToString(CultureInfo.InvariantCulture), gameId = gameId, username = f["username"].Trim(),
                    email = f["user_email"] ?? "", pass = f["user_pass"] };
                _accounts.Add(a);
                return Answer(1, "Register success", a);
            case "login":
                if (p.Length != 3) return null;
                Account u = Find(gameId, f["username"]);
                if (u == null || u.pass != f["user_pass"]) return Answer(0, "Wrong username or password");
                return Answer(1, "Login success", u);
            case "savedata":
            case "getuserdata":
                if (p.Length != 4) return null;
                Account acc = _accounts.Find(x => x.id == p[3] && x.gameId == gameId);
                if (acc == null) return Answer(0, "Account not found");
                if (p[1] == "getuserdata") return Answer(1, "Data restored", acc);
                var data = new JsonObject();
                foreach (string k in DataFields) data[k] = int.Parse(f[k], CultureInfo.InvariantCulture);
                acc.userData = data;
                return Answer(1, "Data saved");
        }
        return null;
    }

    private static string GiftCode(string code, string isUsedStarter)
    {
        int[] g;
        if (code == null || !_giftCodes.TryGetValue(code.Trim(), out g) || (g[1] != 0 && isUsedStarter == "1")) return "Invalid Gift Code";
        return new JsonObject { ["reward_coin"] = g[0], ["is_for_starter"] = g[1] != 0 ? 1 : 0 }.ToJsonString();
    }

    private static Account Find(string gameId, string username)
    {
        if (username == null) return null;
        return _accounts.Find(x => x.gameId == gameId && string.Equals(x.username, username.Trim(), StringComparison.OrdinalIgnoreCase));
    }

    private static string Answer(int errorcode, string message, Account a = null)
    {
        var o = new JsonObject { ["errorcode"] = errorcode, ["message"] = message };
        if (a != null)
            o["data"] = new JsonObject {
                ["game_id"] = a.gameId, ["game_account_id"] = a.id, ["username"] = a.username,
                ["user_email"] = a.email, ["user_data"] = a.userData.DeepClone() };
        return o.ToJsonString();
    }
}
