// stand-in for the game's server; not the real one.
// A small in-memory HTTP server that answers the client's callRemoteFunction(name, args) requests:
// POST (any path) with {"APP": {...}, "USR": {...} or null, "FUNC": name, "ARGS": {...} or null}.
// Success: 200 with a JSON object. Error: an error status with {"ERROR": "message"}.
// Only the base class library is used (HttpListener, System.Text.Json, SHA1). Binds to 127.0.0.1 only.

using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;

namespace GameServer
{
    public class GameServerHost : IDisposable
    {
        private class User
        {
            public string Name;
            public string Type;      // "ANONYMOUS" or "REGISTERED"
            public string Password;  // ANONYMOUS: name.Substring(10); REGISTERED: SHA1hex(name + ":" + password)
            public string Email;
            public string Lang;
            public int Score;
        }

        private static readonly JsonSerializerOptions JsonOut = new JsonSerializerOptions
        {
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
        };
        private static readonly Regex CellPattern = new Regex(@"\[\s*-?\d+\s*,\s*-?\d+\s*\]");

        private readonly object sync = new object();
        private readonly Dictionary<string, User> users = new Dictionary<string, User>(StringComparer.Ordinal);
        private readonly List<string> log = new List<string>();
        private readonly int requestedPort;
        private HttpListener listener;
        private Thread loopThread;
        private volatile bool running;

        /// <summary>port 0 picks a free port when Start() is called.</summary>
        public GameServerHost(int port = 0)
        {
            requestedPort = port;
            Port = port;
        }

        /// <summary>The port in use (known after Start() when 0 was requested).</summary>
        public int Port { get; private set; }

        /// <summary>For example "http://127.0.0.1:8765/".</summary>
        public string Url { get { return "http://127.0.0.1:" + Port + "/"; } }

        /// <summary>If set, every log line is also written here (Program sets Console.Out).</summary>
        public TextWriter Output { get; set; }

        /// <summary>A snapshot copy of the lines logged so far, one per call, e.g. "login USR=anonymous ARGS=null".</summary>
        public List<string> Log
        {
            get { lock (sync) { return new List<string>(log); } }
        }

        /// <summary>Lowercase hex SHA1 of the UTF-8 bytes, as stored by register_user for SHA1hex(name + ":" + password).</summary>
        public static string Sha1Hex(string text)
        {
            return Convert.ToHexStringLower(SHA1.HashData(Encoding.UTF8.GetBytes(text)));
        }

        public void Start()
        {
            if (running) return;
            for (int attempt = 0; ; attempt++)
            {
                Port = requestedPort != 0 ? requestedPort : FindFreePort();
                HttpListener l = new HttpListener();
                l.Prefixes.Add(Url);
                try
                {
                    l.Start();
                    listener = l;
                    break;
                }
                catch (HttpListenerException)
                {
                    l.Close();
                    if (requestedPort != 0 || attempt >= 5) throw;
                }
            }
            running = true;
            loopThread = new Thread(Loop) { IsBackground = true, Name = "GameServerHost" };
            loopThread.Start();
        }

        public void Stop()
        {
            if (!running) return;
            running = false;
            try { listener.Stop(); listener.Close(); } catch (Exception) { }
            if (loopThread != null && loopThread != Thread.CurrentThread) loopThread.Join(2000);
        }

        public void Dispose()
        {
            Stop();
        }

        private static int FindFreePort()
        {
            TcpListener t = new TcpListener(IPAddress.Loopback, 0);
            t.Start();
            int port = ((IPEndPoint)t.LocalEndpoint).Port;
            t.Stop();
            return port;
        }

        private void Loop()
        {
            while (running)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = listener.GetContext();
                }
                catch (Exception)
                {
                    break; // listener stopped
                }
                ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
            }
        }

        private void AddLog(string line)
        {
            lock (sync) { log.Add(line); }
            TextWriter w = Output;
            if (w != null) w.WriteLine(line);
        }

        private void Handle(HttpListenerContext ctx)
        {
            int status;
            object body;
            try
            {
                if (ctx.Request.HttpMethod != "POST")
                {
                    AddLog(ctx.Request.HttpMethod + " " + ctx.Request.RawUrl + " rejected (only POST)");
                    status = 405;
                    body = Error("Only POST is accepted");
                }
                else
                {
                    string text;
                    using (StreamReader r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                    {
                        text = r.ReadToEnd();
                    }
                    Dispatch(text, out status, out body);
                }
            }
            catch (Exception e)
            {
                AddLog("internal error: " + e.Message);
                status = 500;
                body = Error("Internal error: " + e.Message);
            }

            try
            {
                byte[] bytes = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(body, JsonOut));
                ctx.Response.StatusCode = status;
                ctx.Response.ContentType = "application/json; charset=utf-8";
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.OutputStream.Close();
            }
            catch (Exception)
            {
                // client went away; nothing to do
            }
        }

        private void Dispatch(string text, out int status, out object body)
        {
            JsonDocument doc;
            try
            {
                doc = JsonDocument.Parse(text);
            }
            catch (JsonException)
            {
                AddLog("malformed JSON request");
                status = 400;
                body = Error("Malformed JSON");
                return;
            }

            using (doc)
            {
                JsonElement root = doc.RootElement;
                JsonElement funcEl;
                if (root.ValueKind != JsonValueKind.Object
                    || !root.TryGetProperty("FUNC", out funcEl) || funcEl.ValueKind != JsonValueKind.String)
                {
                    AddLog("bad request: no FUNC");
                    status = 400;
                    body = Error("Missing FUNC");
                    return;
                }
                string func = funcEl.GetString();

                string usrName = null, usrPassword = null;
                bool hasUsr = false;
                JsonElement usrEl;
                if (root.TryGetProperty("USR", out usrEl) && usrEl.ValueKind == JsonValueKind.Object)
                {
                    hasUsr = true;
                    usrName = GetString(usrEl, "usr_name");
                    usrPassword = GetString(usrEl, "usr_password");
                }

                JsonElement args = default(JsonElement);
                bool hasArgs = root.TryGetProperty("ARGS", out args) && args.ValueKind == JsonValueKind.Object;

                AddLog(func + " USR=" + (hasUsr ? usrName : "anonymous")
                    + " ARGS=" + (hasArgs ? JsonSerializer.Serialize(args, JsonOut) : "null"));

                lock (sync)
                {
                    switch (func)
                    {
                        case "login":
                            Login(hasUsr, usrName, usrPassword, out status, out body);
                            return;
                        case "register_user":
                            RegisterUser(args, hasArgs, out status, out body);
                            return;
                        case "save_solution":
                            SaveSolution(usrName, usrPassword, args, hasArgs, out status, out body);
                            return;
                        case "save_task":
                        case "feedback":
                        case "note_app":
                        case "logout":
                            status = 200;
                            body = new Dictionary<string, object>();
                            return;
                        default:
                            status = 400;
                            body = Error("Unknown function");
                            return;
                    }
                }
            }
        }

        private void Login(bool hasUsr, string name, string password, out int status, out object body)
        {
            User u;
            if (!hasUsr)
            {
                string newName = "ANONYMOUS_" + RandomNumberGenerator.GetHexString(16, true);
                u = new User { Name = newName, Type = "ANONYMOUS", Password = newName.Substring(10), Lang = "en" };
                users[newName] = u;
            }
            else
            {
                u = Authenticate(name, password);
                if (u == null)
                {
                    status = 401;
                    body = Error("Unknown user or wrong password");
                    return;
                }
            }
            status = 200;
            body = new Dictionary<string, object>
            {
                { "USR", new Dictionary<string, object> { { "usr_type", u.Type }, { "usr_name", u.Name } } },
                { "DATA", new Dictionary<string, object> { { "usr_score", u.Score.ToString() }, { "usr_lang", u.Lang } } }
            };
        }

        private void RegisterUser(JsonElement args, bool hasArgs, out int status, out object body)
        {
            string name = hasArgs ? GetString(args, "usr_name") : null;
            string hash = hasArgs ? GetString(args, "usr_password") : null;
            string email = hasArgs ? GetString(args, "usr_email") : null;
            string lang = hasArgs ? GetString(args, "usr_lang") : null;
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(hash))
            {
                status = 400;
                body = Error("usr_name and usr_password are required");
                return;
            }
            if (users.ContainsKey(name))
            {
                status = 409;
                body = Error("User name already taken");
                return;
            }
            if (!string.IsNullOrEmpty(email))
            {
                foreach (User other in users.Values)
                {
                    if (string.Equals(other.Email, email, StringComparison.OrdinalIgnoreCase))
                    {
                        status = 409;
                        body = Error("Email already registered");
                        return;
                    }
                }
            }
            users[name] = new User
            {
                Name = name,
                Type = "REGISTERED",
                Password = hash.ToLowerInvariant(),
                Email = email,
                Lang = string.IsNullOrEmpty(lang) ? "en" : lang,
                Score = 0
            };
            status = 200;
            body = new Dictionary<string, object> { { "DATA", new Dictionary<string, object>() } };
        }

        private void SaveSolution(string name, string password, JsonElement args, bool hasArgs, out int status, out object body)
        {
            User u = Authenticate(name, password);
            if (u == null)
            {
                status = 401;
                body = Error("Unknown user or wrong password");
                return;
            }
            string solution = hasArgs ? GetString(args, "solution") : null;
            int cells = solution == null ? 0 : CellPattern.Matches(solution).Count;
            int errCnt = hasArgs ? GetInt(args, "err_cnt") : 0;
            int undoCnt = hasArgs ? GetInt(args, "undo_cnt") : 0;
            int score = Math.Max(0, 10 * cells - 3 * errCnt - 2 * undoCnt);
            u.Score += score;
            status = 200;
            body = new Dictionary<string, object>
            {
                { "DATA", new Dictionary<string, object> { { "score", score }, { "total_score", u.Score } } }
            };
        }

        // Caller holds the lock.
        private User Authenticate(string name, string password)
        {
            User u;
            if (name == null || password == null || !users.TryGetValue(name, out u)) return null;
            if (u.Type == "ANONYMOUS") return password == u.Password ? u : null;
            return Sha1Hex(name + ":" + password) == u.Password ? u : null;
        }

        private static Dictionary<string, object> Error(string message)
        {
            return new Dictionary<string, object> { { "ERROR", message } };
        }

        // A property as a string: strings as they are, numbers/booleans as their JSON text, null/missing as null.
        private static string GetString(JsonElement obj, string name)
        {
            JsonElement el;
            if (!obj.TryGetProperty(name, out el)) return null;
            switch (el.ValueKind)
            {
                case JsonValueKind.String: return el.GetString();
                case JsonValueKind.Null:
                case JsonValueKind.Undefined: return null;
                default: return el.GetRawText();
            }
        }

        // A property as an int: numbers or numeric strings; anything else is 0.
        private static int GetInt(JsonElement obj, string name)
        {
            JsonElement el;
            if (!obj.TryGetProperty(name, out el)) return 0;
            int i;
            double d;
            if (el.ValueKind == JsonValueKind.Number)
            {
                if (el.TryGetInt32(out i)) return i;
                if (el.TryGetDouble(out d)) return (int)d;
            }
            else if (el.ValueKind == JsonValueKind.String)
            {
                string s = el.GetString().Trim();
                if (int.TryParse(s, out i)) return i;
                if (double.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d)) return (int)d;
            }
            return 0;
        }
    }
}
