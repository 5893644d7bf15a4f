// Part of the game-server stand-in (see Program.cs), not the real server: request decoding, routing, the reply envelope.
using System.Reflection;
using System.Text;
using LitJson;

namespace GameServer;

// Marks a handler: a static method `object[] Name(Request r)` answering one API path such as "user/getdata".
// Its return value becomes the reply's `data` array. Adding an endpoint is adding one such method.
[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
public sealed class ApiAttribute : Attribute
{
    public readonly string Path;
    public ApiAttribute(string path) { Path = path; }
}

// A reply with a non-zero err_code (HTTP_ERROR in src/GameStatus/SchoolIdolFestivalEnum.cs).
public sealed class ApiError : Exception
{
    public readonly int Code;
    public ApiError(int code, string why) : base(why) { Code = code; }

    public const int ReqMethod = 10001, ReqParam = 10002, DataRegistered = 10003, ReqHeader = 10004, Session = 10007, Limit = 10008,
        PurchaseCollation = 10009, PurchaseRegistered = 10010, DbRecord = 20001, MaterialLocked = 40001, PowerupLimit = 40002,
        EvolutionRare = 40003, EvolutionTrust = 40004, LackItem = 50001, LackPiece = 50002, LackCoin = 50003, LackGachaItem = 60001,
        LackLp = 80001, LimitFriends = 90001;
}

// One API call, decoded: the query values, the JSON body and the X-idolconnect-* headers in plain text.
public sealed class Request
{
    public string Path;
    public Dictionary<string, string> Query = new();
    public string Body;
    public string LoginId;
    public long? UserId;
    public long Now;
    public Store Store;
    public string NewSession;   // set by a handler that starts a session

    public Master M => Store.M;

    User user;
    // The calling user (X-idolconnect-myuserid). An unknown id answers SESSION_ERROR, which makes the client
    // reboot to the title and log in again (e.g. after the server restarted and forgot a new account).
    public User User
    {
        get
        {
            if (user != null) return user;
            if (UserId == null) throw new ApiError(ApiError.ReqHeader, "no X-idolconnect-myuserid");
            user = Store.Get(UserId.Value) ?? throw new ApiError(ApiError.Session, "unknown user " + UserId);
            return user;
        }
    }

    public T BodyAs<T>()
    {
        if (string.IsNullOrEmpty(Body)) throw new ApiError(ApiError.ReqParam, "no body");
        try { return JsonMapper.ToObject<T>(Body); }
        catch (Exception e) { throw new ApiError(ApiError.ReqParam, "bad body: " + e.Message); }
    }

    public JsonData BodyJson()
    {
        if (string.IsNullOrEmpty(Body)) throw new ApiError(ApiError.ReqParam, "no body");
        try { return JsonMapper.ToObject(Body); }
        catch (Exception e) { throw new ApiError(ApiError.ReqParam, "bad body: " + e.Message); }
    }

    public long QLong(string key)
    {
        if (Query.TryGetValue(key, out string v) && long.TryParse(v, out long n)) return n;
        throw new ApiError(ApiError.ReqParam, "query " + key + " missing");
    }

    public long QLong(string key, long fallback) =>
        Query.TryGetValue(key, out string v) && long.TryParse(v, out long n) ? n : fallback;
}

public delegate object[] Handler(Request r);

public sealed class Server
{
    readonly Settings settings;
    readonly Crypto crypto;
    readonly Store store;
    readonly Assets assets;
    readonly Dictionary<string, Handler> routes = new();
    readonly object gate = new();

    public Server(Settings settings)
    {
        this.settings = settings;
        crypto = new Crypto(settings.AesKey);
        var master = new Master(settings.DataDir, settings.Port);
        store = new Store(master, settings.DataDir, settings.StateFile);
        assets = new Assets(settings.DataDir, master, settings.ObfuscationKey);
        foreach (Type t in typeof(Server).Assembly.GetTypes())
            foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                foreach (ApiAttribute a in m.GetCustomAttributes<ApiAttribute>())
                    routes[a.Path] = (Handler)Delegate.CreateDelegate(typeof(Handler), m);
    }

    public IEnumerable<string> Paths => routes.Keys.OrderBy(p => p);
    public Store Store => store;

    public HttpResponseData Handle(HttpRequestData req)
    {
        string path = req.Path;
        int asset = path.IndexOf("/AssetNew/", StringComparison.Ordinal);
        return asset >= 0 ? ServeFile(Uri.UnescapeDataString(path.Substring(asset + "/AssetNew/".Length))) : ServeApi(req, path);
    }

    HttpResponseData ServeFile(string file)
    {
        byte[] data = assets.Get(file);
        if (!settings.Quiet) Console.WriteLine("GET AssetNew/" + file + (data == null ? " -> 404" : " -> " + data.Length + " bytes"));
        var res = new HttpResponseData();
        if (data == null) { res.Status = 404; return res; }
        res.Headers["Content-Type"] = file.EndsWith(".txt") ? "text/plain; charset=utf-8" : "application/octet-stream";
        res.Body = data;
        return res;
    }

    // Routes on the path alone, by its last two segments ("/user/getdata" or "/any/prefix/user/getdata").
    HttpResponseData ServeApi(HttpRequestData req, string path)
    {
        var segs = path.Trim('/').Split('/');
        string key = segs.Length >= 2 ? segs[^2] + "/" + segs[^1] : path.Trim('/');
        var r = Decode(req, key);

        object[] data = null;
        int err = 0;
        string why = "";
        if (!routes.TryGetValue(key, out var handler)) { err = ApiError.ReqMethod; why = "no such API"; }
        else
        {
            lock (gate)
            {
                try { data = handler(r) ?? new object[0]; }
                catch (ApiError e) { err = e.Code; why = e.Message; }
                if (settings.StateFile != null) store.Save(settings.StateFile);
            }
        }
        data ??= new object[0];
        string json = Envelope(data, err, r.Now);
        if (!settings.Quiet)
            Console.WriteLine(req.Method + " " + key + " user=" + (r.UserId?.ToString() ?? "-") +
                              (err == 0 ? " -> ok, " + data.Length + " item(s)" : " -> error " + err + " (" + why + ")"));
        return Reply(json, r.NewSession ?? SessionOf(r));
    }

    string SessionOf(Request r) => r.UserId != null ? store.Get(r.UserId.Value)?.SessionId : null;

    Request Decode(HttpRequestData req, string key)
    {
        var r = new Request { Path = key, Now = Clock.Now, Store = store };
        string raw = req.RawUrl ?? "";
        int q = raw.IndexOf('?');
        if (q >= 0)
        {
            foreach (string pair in raw.Substring(q + 1).Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                if (eq <= 0) continue;
                r.Query[pair.Substring(0, eq)] = crypto.Decrypt(Uri.UnescapeDataString(pair.Substring(eq + 1)));
            }
        }
        string Header(string name) => req.Headers.TryGetValue(name, out var v) ? crypto.Decrypt(v) : null;
        r.LoginId = Header("X-idolconnect-myloginid");
        if (long.TryParse(Header("X-idolconnect-myuserid"), out long uid)) r.UserId = uid;
        if (req.Body.Length > 0)
        {
            string body = Encoding.UTF8.GetString(req.Body).Trim();
            r.Body = body.Length == 0 ? null : crypto.Decrypt(body);
        }
        return r;
    }

    // GameDataStruct.JsonResult: result must be the string "true", data always an array.
    static string Envelope(object[] data, int err, long now)
    {
        var sb = new StringBuilder();
        sb.Append("{\"result\":\"").Append(err == 0 ? "true" : "false").Append("\",\"err_code\":").Append(err)
          .Append(",\"count\":").Append(data.Length).Append(",\"data\":[");
        for (int i = 0; i < data.Length; i++)
        {
            if (i > 0) sb.Append(',');
            sb.Append(JsonOut.Write(data[i]));
        }
        sb.Append("],\"enc_mode\":0,\"time\":").Append(now).Append(",\"err_reason\":\"\"}");
        return sb.ToString();
    }

    // As the client's HttpConnection reads it: X-idolconnect-enc and -gzip "on" (encrypted, like every
    // header it decrypts), the body Enc(gzip(json)); the session id in X-idolconnect-sessionid.
    HttpResponseData Reply(string json, string session)
    {
        var res = new HttpResponseData();
        if (settings.Plain)
        {
            res.Headers["X-idolconnect-enc"] = "off";
            res.Headers["X-idolconnect-gzip"] = "off";
            res.Headers["Content-Type"] = "application/json; charset=utf-8";
            res.Body = Encoding.UTF8.GetBytes(json);
        }
        else
        {
            res.Headers["X-idolconnect-enc"] = crypto.Encrypt("on");
            res.Headers["X-idolconnect-gzip"] = crypto.Encrypt("on");
            res.Headers["Content-Type"] = "text/plain";
            res.Body = Encoding.ASCII.GetBytes(crypto.Encrypt(Crypto.Gzip(Encoding.UTF8.GetBytes(json))));
        }
        if (!string.IsNullOrEmpty(session)) res.Headers["X-idolconnect-sessionid"] = settings.Plain ? session : crypto.Encrypt(session);
        return res;
    }
}
