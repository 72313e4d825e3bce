// Stand-in of the chat and rating server (a REST JSON database): a local HTTP server keeping one JSON tree in memory by path.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

namespace ChatServer
{
    /// <summary>
    /// GET, PUT and POST on "&lt;path&gt;.json" as the REST database answers them: GET gives the subtree or null,
    /// PUT sets it, POST adds a child under a new time-ordered key and answers {"name": key}; {".sv":"timestamp"}
    /// becomes the server time in ms; orderBy="field"&amp;limitToLast=N gives the last N children by that field.
    /// </summary>
    public class JsonStoreServer : IDisposable
    {
        private const string KeyChars = "-0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ_abcdefghijklmnopqrstuvwxyz";

        private readonly object treeLock = new object();
        private readonly int[] lastKeyTail = new int[12];
        /// <summary>
        /// The whole tree lives only in this object's memory; nothing is written to disk, so the
        /// data goes with the server object, unlike the real database, which keeps its data.
        /// </summary>
        private JsonNode root;
        private long lastKeyTime = -1;
        private HttpListener listener;
        private Thread thread;

        /// <summary>http://127.0.0.1:port/ while running, null otherwise.</summary>
        public string BaseUrl { get; private set; }

        /// <summary>Starts listening on 127.0.0.1 (port 0: a free one) and answers the base URL.</summary>
        public string Start(int port = 0)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            BaseUrl = "http://127.0.0.1:" + port + "/";
            listener = new HttpListener();
            listener.Prefixes.Add(BaseUrl);
            listener.Start();
            thread = new Thread(Serve) { IsBackground = true, Name = "JsonStoreServer" };
            thread.Start();
            return BaseUrl;
        }

        public void Stop()
        {
            if (listener == null)
            {
                return;
            }
            listener.Close();
            thread.Join();
            listener = null;
            BaseUrl = null;
        }

        public void Dispose()
        {
            Stop();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                    return;
                }
                int status = 200;
                string answer;
                try
                {
                    lock (treeLock)
                    {
                        answer = Handle(context.Request, ref status);
                    }
                }
                catch (Exception e) when (e is JsonException || e is FormatException || e is InvalidOperationException)
                {
                    status = 400;
                    answer = Error("Invalid data: " + e.Message);
                }
                byte[] bytes = Encoding.UTF8.GetBytes(answer);
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private string Handle(HttpListenerRequest request, ref int status)
        {
            string path = request.Url.AbsolutePath;
            if (!path.EndsWith(".json", StringComparison.Ordinal))
            {
                status = 404;
                return Error("Not found: a path ends in .json");
            }
            List<string> segments = path.Substring(0, path.Length - 5).Split('/', StringSplitOptions.RemoveEmptyEntries)
                .Select(Uri.UnescapeDataString).ToList();
            string body;
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            // Only GET, PUT and POST are served; PATCH and DELETE, which the REST database also
            // accepts, get 405 here.
            switch (request.HttpMethod)
            {
                case "GET":
                    // GET ignores any auth parameter and any security rules, while the real
                    // database checks them before answering.
                    return Query(Find(segments), ParseQuery(request.Url.Query), ref status);
                case "PUT":
                    JsonNode value = WithServerValues(JsonNode.Parse(body), now);
                    Set(segments, value);
                    return Text(value);
                case "POST":
                    string key = NewKey(now);
                    segments.Add(key);
                    Set(segments, WithServerValues(JsonNode.Parse(body), now));
                    return new JsonObject { ["name"] = key }.ToJsonString();
                default:
                    status = 405;
                    return Error("Method not allowed: " + request.HttpMethod);
            }
        }

        private static string Error(string message)
        {
            return new JsonObject { ["error"] = message }.ToJsonString();
        }

        private static string Text(JsonNode node)
        {
            return node == null ? "null" : node.ToJsonString();
        }

        private static Dictionary<string, string> ParseQuery(string query)
        {
            var result = new Dictionary<string, string>();
            foreach (string pair in query.TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string name = Uri.UnescapeDataString(eq < 0 ? pair : pair.Substring(0, eq));
                result[name] = eq < 0 ? string.Empty : Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
            }
            return result;
        }

        private JsonNode Find(List<string> segments)
        {
            JsonNode node = root;
            foreach (string segment in segments)
            {
                node = (node as JsonObject)?[segment];
            }
            return node;
        }

        /// <summary>Puts a value at the path; null or {} removes it, and parents left empty go with it.</summary>
        private void Set(List<string> segments, JsonNode value)
        {
            bool remove = value == null || (value is JsonObject && value.AsObject().Count == 0);
            if (segments.Count == 0)
            {
                root = remove ? null : value;
                return;
            }
            if (!(root is JsonObject))
            {
                root = new JsonObject();
            }
            var parents = new List<JsonObject> { root.AsObject() };
            for (int i = 0; i < segments.Count - 1; i++)
            {
                JsonObject parent = parents[i];
                if (!(parent[segments[i]] is JsonObject))
                {
                    parent[segments[i]] = new JsonObject();
                }
                parents.Add(parent[segments[i]].AsObject());
            }
            if (!remove)
            {
                parents[parents.Count - 1][segments[segments.Count - 1]] = value;
                return;
            }
            parents[parents.Count - 1].Remove(segments[segments.Count - 1]);
            for (int i = parents.Count - 1; i > 0 && parents[i].Count == 0; i--)
            {
                parents[i - 1].Remove(segments[i - 1]);
            }
            if (parents[0].Count == 0)
            {
                root = null;
            }
        }

        /// <summary>orderBy="field" with limitToLast=N: the last N children, ordered as the database orders them.</summary>
        private static string Query(JsonNode node, Dictionary<string, string> query, ref int status)
        {
            string orderBy;
            if (!query.TryGetValue("orderBy", out orderBy))
            {
                if (query.ContainsKey("limitToLast"))
                {
                    status = 400;
                    return Error("orderBy must be defined when other query parameters are defined");
                }
                return Text(node);
            }
            // A special ordering such as "$value" is read here as a child field of that name, not
            // as the database's ordering by the child's own value.
            string field = JsonNode.Parse(orderBy).GetValue<string>();
            if (!(node is JsonObject))
            {
                return Text(node);
            }
            var children = node.AsObject().ToList();
            children.Sort((a, b) =>
            {
                int byValue = CompareValues((a.Value as JsonObject)?[field], (b.Value as JsonObject)?[field]);
                return byValue != 0 ? byValue : string.CompareOrdinal(a.Key, b.Key);
            });
            string limit;
            // Only limitToLast narrows the result; limitToFirst, startAt, endAt and equalTo, which
            // the database also applies, are ignored here.
            if (query.TryGetValue("limitToLast", out limit))
            {
                int last = int.Parse(limit);
                children = children.Skip(Math.Max(0, children.Count - last)).ToList();
            }
            var result = new JsonObject();
            foreach (var child in children)
            {
                result[child.Key] = child.Value.DeepClone();
            }
            return Text(result);
        }

        /// <summary>The database's order: missing, false, true, numbers, strings, objects.</summary>
        private static int CompareValues(JsonNode a, JsonNode b)
        {
            int byRank = Rank(a).CompareTo(Rank(b));
            if (byRank != 0)
            {
                return byRank;
            }
            switch (Rank(a))
            {
                case 3:
                    return Number(a).CompareTo(Number(b));
                case 4:
                    return string.CompareOrdinal(a.GetValue<string>(), b.GetValue<string>());
                default:
                    return 0;
            }
        }

        private static double Number(JsonNode node)
        {
            return double.Parse(node.ToJsonString(), CultureInfo.InvariantCulture);
        }

        private static int Rank(JsonNode node)
        {
            if (node == null)
            {
                return 0;
            }
            switch (node.GetValueKind())
            {
                case JsonValueKind.False:
                    return 1;
                case JsonValueKind.True:
                    return 2;
                case JsonValueKind.Number:
                    return 3;
                case JsonValueKind.String:
                    return 4;
                default:
                    return 5;
            }
        }

        /// <summary>Every {".sv":"timestamp"} in the value becomes the server time in ms.</summary>
        private static JsonNode WithServerValues(JsonNode node, long now)
        {
            var obj = node as JsonObject;
            if (obj == null)
            {
                return node;
            }
            // Only the "timestamp" server value is resolved; any other {".sv": ...} object is
            // stored as sent.
            if (obj.Count == 1 && obj[".sv"] is JsonValue && obj[".sv"].GetValueKind() == JsonValueKind.String
                && obj[".sv"].GetValue<string>() == "timestamp")
            {
                return JsonValue.Create(now);
            }
            foreach (string key in obj.Select(p => p.Key).ToList())
            {
                JsonNode child = obj[key];
                JsonNode resolved = WithServerValues(child, now);
                if (!ReferenceEquals(resolved, child))
                {
                    obj[key] = resolved;
                }
            }
            return obj;
        }

        /// <summary>A unique key that sorts after every earlier one: 8 characters of the time, then 12 that count up within one ms.</summary>
        private string NewKey(long now)
        {
            if (now <= lastKeyTime)
            {
                int i = lastKeyTail.Length - 1;
                while (lastKeyTail[i] == KeyChars.Length - 1)
                {
                    lastKeyTail[i--] = 0;
                }
                lastKeyTail[i]++;
            }
            else
            {
                lastKeyTime = now;
                for (int i = 0; i < lastKeyTail.Length; i++)
                {
                    lastKeyTail[i] = Random.Shared.Next(KeyChars.Length);
                }
            }
            var key = new StringBuilder();
            long time = lastKeyTime;
            for (int i = 0; i < 8; i++)
            {
                key.Insert(0, KeyChars[(int)(time % KeyChars.Length)]);
                time /= KeyChars.Length;
            }
            foreach (int digit in lastKeyTail)
            {
                key.Append(KeyChars[digit]);
            }
            return key.ToString();
        }
    }
}
