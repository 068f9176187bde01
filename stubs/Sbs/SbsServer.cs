// Stands in for the SBS game server (the maker's backend) behind the game's SBS SDK: an in-process router over
// files under Application.persistentDataPath. Users and signatures, key-value buckets, personalisation, push
// registrations, payment receipt validation, the message queue and the games' signed configs live here; clubs,
// peer groups, identities and the web store in their own files beside this one.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;

namespace SbsStandIn
{
    public sealed class SbsServerResponse
    {
        public int Status;
        public string Body = string.Empty;
        public Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public static SbsServerResponse Of(HttpStatusCode status, JsonNode body = null)
        {
            return new SbsServerResponse { Status = (int)status, Body = body == null ? string.Empty : body.ToJsonString() };
        }
    }

    /// <summary>One request as the router sees it: caller (after the signature check), path parts, query, body.</summary>
    public sealed class SbsCall
    {
        public string Method;
        public string Path;
        public string PathAndQuery;
        public string[] Parts;
        public Dictionary<string, string> Query = new Dictionary<string, string>();
        public string Body;
        public IDictionary<string, string> Headers;
        public string UserId;

        public JsonNode Json()
        {
            return string.IsNullOrEmpty(Body) ? new JsonObject() : JsonNode.Parse(Body);
        }

        public bool Is(string method, params string[] pattern)
        {
            if (Method != method || Parts.Length != pattern.Length) return false;
            for (int i = 0; i < pattern.Length; i++)
            {
                if (pattern[i] != "*" && pattern[i] != Parts[i]) return false;
            }
            return true;
        }
    }

    public static class SbsServer
    {
        /// <summary>The payment validation server finds receipts valid only when a test sets this; off by default.</summary>
        public static bool PaymentReceiptsValid;

        internal static readonly object Lock = new object();

        public static SbsServerResponse Handle(string method, string pathAndQuery, string body, IDictionary<string, string> headers)
        {
            var call = Parse(method, pathAndQuery, body, headers);
            lock (Lock)
            {
                try
                {
                    if (call.Is("POST", "auth", "v1", "users")) return CreateUser(call);
                    if (call.Is("POST", "errors", "v1", "reports")) return StoreErrorReport(call);
                    if (call.Is("GET", "config", "v2", "*", "configs")) return ReadConfig(call);
                    if (!Authenticate(call)) return SbsServerResponse.Of(HttpStatusCode.Unauthorized);
                    return Route(call) ?? SbsServerResponse.Of(HttpStatusCode.NotFound);
                }
                catch (Exception e) when (e is System.Text.Json.JsonException || e is InvalidOperationException || e is FormatException)
                {
                    return SbsServerResponse.Of(HttpStatusCode.BadRequest, new JsonObject { ["error"] = e.Message });
                }
            }
        }

        private static SbsServerResponse Route(SbsCall call)
        {
            if (call.Is("POST", "auth", "v1", "sessions")) return SbsServerResponse.Of(HttpStatusCode.OK, new JsonObject { ["user_id"] = call.UserId });
            if (call.Parts.Length == 6 && call.Parts[0] == "kvs" && call.Parts[2] == "users" && call.Parts[4] == "buckets") return Bucket(call);
            if (call.Is("GET", "personalization", "v1", "attributes")) return ReadDocument(Store.UserFile("personalization", call.UserId));
            if (call.Is("PUT", "personalization", "v1", "attributes")) return WriteDocument(Store.UserFile("personalization", call.UserId), call.Json());
            if (call.Is("POST", "pushy", "v1", "register")) return WriteDocument(Store.UserFile("pushy", call.UserId), call.Json());
            if (call.Is("POST", "pushy", "v1", "send_message")) return SendPush(call);
            if (call.Parts.Length >= 3 && call.Parts[0] == "messagequeue") return MessageQueueRoute(call);
            if (call.Parts.Length >= 3 && call.Parts[0] == "social" && call.Parts[2] == "clubs") return SbsClubs.Route(call);
            if (call.Parts.Length >= 3 && call.Parts[0] == "peergroups") return SbsPeerGroups.Route(call);
            if (call.Parts.Length >= 3 && call.Parts[0] == "admintool") return SbsAdminTool.Route(call);
            if (call.Parts.Length >= 3 && call.Parts[0] == "identity") return SbsIdentity.Route(call);
            return null;
        }

        private static SbsCall Parse(string method, string pathAndQuery, string body, IDictionary<string, string> headers)
        {
            var call = new SbsCall { Method = method, PathAndQuery = pathAndQuery, Body = body, Headers = new Dictionary<string, string>(headers ?? new Dictionary<string, string>(), StringComparer.OrdinalIgnoreCase) };
            var query = string.Empty;
            var q = pathAndQuery.IndexOf('?');
            call.Path = q < 0 ? pathAndQuery : pathAndQuery.Substring(0, q);
            if (q >= 0) query = pathAndQuery.Substring(q + 1);
            foreach (var pair in query.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                var eq = pair.IndexOf('=');
                var key = Uri.UnescapeDataString(eq < 0 ? pair : pair.Substring(0, eq));
                call.Query[key] = eq < 0 ? string.Empty : Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
            }
            call.Parts = Array.ConvertAll(call.Path.Trim('/').Split('/'), Uri.UnescapeDataString);
            return call;
        }

        // ---- users and signatures

        private static SbsServerResponse CreateUser(SbsCall call)
        {
            var users = Store.Read("users.json");
            var userId = Guid.NewGuid().ToString("N");
            var password = Convert.ToBase64String(RandomNumberGenerator.GetBytes(24));
            var deviceId = (string)call.Json()["device_id"] ?? Guid.NewGuid().ToString("N");
            users[userId] = new JsonObject { ["password"] = password, ["device_id"] = deviceId, ["created_at"] = DateTime.UtcNow.ToString("o") };
            Store.Write("users.json", users);
            return SbsServerResponse.Of(HttpStatusCode.Created, new JsonObject { ["user_id"] = userId, ["password"] = password, ["device_id"] = deviceId });
        }

        /// <summary>Checks the request's signature against the stored password of the user it names.</summary>
        private static bool Authenticate(SbsCall call)
        {
            var userId = Header(call.Headers, "x-sbs-user-id");
            if (VerifySignature(call.Method, call.PathAndQuery, call.Headers) || VerifySignature(call.Method, Uri.UnescapeDataString(call.PathAndQuery), call.Headers))
            {
                call.UserId = userId;
                return true;
            }
            return false;
        }

        /// <summary>Same text to sign as the SDK builds: verb, (no) content hash, content type, the SBS headers, the path.</summary>
        public static bool VerifySignature(string method, string path, IDictionary<string, string> headers)
        {
            var userId = Header(headers, "x-sbs-user-id");
            var authorization = Header(headers, "authorization");
            if (userId == null || authorization == null || !authorization.StartsWith("SBS ")) return false;
            JsonNode user;
            lock (Lock) user = Store.Read("users.json")[userId];
            if (user == null) return false;
            var colon = authorization.LastIndexOf(':');
            if (colon < 0) return false;
            var stringToSign = string.Join("\n", method, string.Empty, Header(headers, "content-type") ?? string.Empty,
                "x-sbs-date:" + Header(headers, "x-sbs-date"), "x-sbs-id:" + Header(headers, "x-sbs-id"), "x-sbs-user-id:" + userId, path);
            // The user's own password, or that of a device that a merge made sign in as this user.
            var passwords = new List<string> { (string)user["password"] };
            if (user["device_passwords"] is JsonArray devices) passwords.AddRange(devices.Select(p => (string)p));
            foreach (var password in passwords)
            {
                using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(password)))
                {
                    var expected = Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(stringToSign)));
                    if (expected == authorization.Substring(colon + 1)) return true;
                }
            }
            return false;
        }

        /// <summary>From now on the device of user <paramref name="device"/> (its password) signs in as user <paramref name="userId"/>.</summary>
        internal static void AddDevice(string userId, string device)
        {
            var users = Store.Read("users.json");
            var devices = users[userId]?["device_passwords"] as JsonArray ?? new JsonArray();
            devices.Add((string)users[device]["password"]);
            users[userId]["device_passwords"] = devices;
            Store.Write("users.json", users);
        }

        private static string Header(IDictionary<string, string> headers, string name)
        {
            foreach (var pair in headers)
            {
                if (string.Equals(pair.Key, name, StringComparison.OrdinalIgnoreCase)) return pair.Value;
            }
            return null;
        }

        // ---- key-value buckets: anyone signed in reads, only the owner writes; writes carry the etag they replace

        private static SbsServerResponse Bucket(SbsCall call)
        {
            var owner = call.Parts[3];
            var file = Store.UserFile("kvs/" + Store.SafeName(owner), call.Parts[5]);
            var stored = Store.ReadOrNull(file);
            if (call.Method == "GET")
            {
                if (stored == null) return SbsServerResponse.Of(HttpStatusCode.NotFound);
                return WithETag(SbsServerResponse.Of(HttpStatusCode.OK, new JsonObject { ["data"] = (string)stored["data"], ["format_version"] = (int)stored["format_version"] }), (string)stored["etag"]);
            }
            if (call.Method != "PUT") return SbsServerResponse.Of(HttpStatusCode.MethodNotAllowed);
            if (owner != call.UserId) return SbsServerResponse.Of(HttpStatusCode.Forbidden);
            var ifMatch = Header(call.Headers, "if-match");
            if (stored != null && ifMatch != (string)stored["etag"])
            {
                var conflict = SbsServerResponse.Of(HttpStatusCode.PreconditionFailed, new JsonObject { ["data"] = (string)stored["data"], ["format_version"] = (int)stored["format_version"] });
                return WithETag(conflict, (string)stored["etag"]);
            }
            var written = call.Json();
            var etag = Guid.NewGuid().ToString("N");
            Store.Write(file, new JsonObject { ["data"] = (string)written["data"], ["format_version"] = (int?)written["format_version"] ?? 0, ["etag"] = etag });
            return WithETag(SbsServerResponse.Of(HttpStatusCode.OK, new JsonObject { ["data"] = (string)written["data"], ["format_version"] = (int?)written["format_version"] ?? 0 }), etag);
        }

        private static SbsServerResponse WithETag(SbsServerResponse response, string etag)
        {
            response.Headers["ETag"] = etag;
            return response;
        }

        // ---- error reports of the game id in the x-sbs-id header; not signed, a report may come before sign-in

        private static SbsServerResponse StoreErrorReport(SbsCall call)
        {
            var file = Store.UserFile("errors", Header(call.Headers, "x-sbs-id") ?? "unknown");
            var reports = Store.ReadOrNull(file) as JsonArray ?? new JsonArray();
            reports.Add(call.Json().DeepClone());
            Store.Write(file, reports);
            return SbsServerResponse.Of(HttpStatusCode.Created, new JsonObject());
        }

        // ---- plain documents

        private static SbsServerResponse ReadDocument(string file)
        {
            var stored = Store.ReadOrNull(file);
            return stored == null ? SbsServerResponse.Of(HttpStatusCode.NotFound) : SbsServerResponse.Of(HttpStatusCode.OK, stored);
        }

        private static SbsServerResponse WriteDocument(string file, JsonNode document)
        {
            Store.Write(file, document);
            return SbsServerResponse.Of(HttpStatusCode.OK, document.DeepClone());
        }

        private static SbsServerResponse SendPush(SbsCall call)
        {
            var message = call.Json();
            var receiver = (string)message["receiver_id"];
            if (string.IsNullOrEmpty(receiver)) return SbsServerResponse.Of(HttpStatusCode.BadRequest);
            message["sender_id"] = call.UserId;
            var file = Store.UserFile("pushy-inbox", receiver);
            var inbox = Store.ReadOrNull(file) as JsonArray ?? new JsonArray();
            inbox.Add(message.DeepClone());
            Store.Write(file, inbox);
            return SbsServerResponse.Of(HttpStatusCode.OK, new JsonObject());
        }

        /// <summary>The payment validation server: logs the receipt and finds it valid only when PaymentReceiptsValid is set.</summary>
        public static bool ValidateReceipt(string store, JsonObject request)
        {
            lock (Lock)
            {
                var file = Store.UserFile("receipts", store);
                var log = Store.ReadOrNull(file) as JsonArray ?? new JsonArray();
                log.Add(new JsonObject { ["request"] = request.DeepClone(), ["valid"] = PaymentReceiptsValid, ["at"] = DateTime.UtcNow.ToString("o") });
                Store.Write(file, log);
                return PaymentReceiptsValid;
            }
        }

        // ---- configs: the operator publishes a game's config; GET /config/v2/{game}/configs serves it (no sign-in
        // needed) signed with the server's RSA key (SHA-256), its ETag the body's hash, 304 when If-None-Match has it.

        /// <summary>Deploys the config JSON that the game's config route serves from now on.</summary>
        public static void PublishConfig(string gameId, string json)
        {
            lock (Lock) Store.Write(Store.UserFile("configs", gameId), JsonNode.Parse(json));
        }

        /// <summary>
        /// Deploys the values that the players of an A/B test's group get: config JSON laid over the published config
        /// (objects key by key, any other value in place of the published one), for a config request whose abtests
        /// names that group ("test=group", pairs separated by ',' or ';'). Kept in configs/{game}.abtests.json as
        /// {"test": {"group": {...}}}.
        /// </summary>
        public static void PublishAbTestGroup(string gameId, string test, string group, string json)
        {
            lock (Lock)
            {
                var file = Store.UserFile("configs", gameId + ".abtests");
                var groups = Store.Read(file);
                if (!(groups[test] is JsonObject tested)) groups[test] = tested = new JsonObject();
                tested[group] = JsonNode.Parse(json);
                Store.Write(file, groups);
            }
        }

        /// <summary>The public key that config signatures are checked with: base64 DER (SubjectPublicKeyInfo).</summary>
        public static string ConfigPublicKey()
        {
            lock (Lock)
            {
                using (var rsa = ConfigSigningKey()) return Convert.ToBase64String(rsa.ExportSubjectPublicKeyInfo());
            }
        }

        /// <summary>The server's key, made once and kept in its folder.</summary>
        private static RSA ConfigSigningKey()
        {
            var rsa = RSA.Create(2048);
            var stored = (string)Store.Read("config-signing-key.json")["private_key"];
            if (stored != null)
            {
                rsa.ImportPkcs8PrivateKey(Convert.FromBase64String(stored), out _);
                return rsa;
            }
            Store.Write("config-signing-key.json", new JsonObject { ["private_key"] = Convert.ToBase64String(rsa.ExportPkcs8PrivateKey()) });
            return rsa;
        }

        private static SbsServerResponse ReadConfig(SbsCall call)
        {
            var stored = Store.ReadOrNull(Store.UserFile("configs", call.Parts[2]));
            if (stored == null) return SbsServerResponse.Of(HttpStatusCode.NotFound);
            var abTests = call.Query.TryGetValue("abtests", out var named) ? named : string.Empty;
            var groups = Store.ReadOrNull(Store.UserFile("configs", call.Parts[2] + ".abtests"));
            foreach (var pair in abTests.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var separator = pair.IndexOfAny(new[] { '=', ':' });
                if (separator > 0 && groups?[pair[..separator].Trim()]?[pair[(separator + 1)..].Trim()] is JsonObject values)
                    LayOver(stored.AsObject(), values);
            }
            var body = stored.ToJsonString();
            var etag = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(body))).ToLowerInvariant();
            if (Header(call.Headers, "if-none-match") == etag) return WithETag(SbsServerResponse.Of(HttpStatusCode.NotModified), etag);
            var response = WithETag(new SbsServerResponse { Status = (int)HttpStatusCode.OK, Body = body }, etag);
            using (var rsa = ConfigSigningKey())
            {
                response.Headers["x-sbs-signature"] = Convert.ToBase64String(rsa.SignData(Encoding.UTF8.GetBytes(body), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1));
            }
            response.Headers["x-sbs-signature-algorithm"] = "SHA256withRSA";
            response.Headers["x-sbs-abtests"] = abTests;
            response.Headers["x-sbs-personalization"] = string.Empty;
            return response;
        }

        // A group's values over the config: objects key by key, any other value replaces.
        private static void LayOver(JsonObject config, JsonObject values)
        {
            foreach (var (key, value) in values.ToList())
            {
                if (config[key] is JsonObject inner && value is JsonObject over) LayOver(inner, over);
                else config[key] = value?.DeepClone();
            }
        }

        // ---- message queue: POST /messagequeue/v1/queues/{queue}/users/{entity} pushes, GET /messagequeue/v1/queues/{queue}?since= reads the caller's

        private static SbsServerResponse MessageQueueRoute(SbsCall call)
        {
            if (call.Is("POST", "messagequeue", "v1", "queues", "*", "users", "*"))
            {
                var message = SbsMessageQueue.Push(call.Parts[3], call.Parts[5], call.UserId, call.Json());
                return SbsServerResponse.Of(HttpStatusCode.Created, message);
            }
            if (call.Is("GET", "messagequeue", "v1", "queues", "*"))
            {
                long since = call.Query.TryGetValue("since", out var s) ? long.Parse(s) : 0;
                return SbsServerResponse.Of(HttpStatusCode.OK, SbsMessageQueue.Since(call.Parts[3], call.UserId, since));
            }
            return null;
        }
    }
}
