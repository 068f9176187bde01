// Stand-in for the Facebook Unity SDK: FB, its login and its Canvas payments. Nothing reaches Facebook: calls are
// logged. A login signs in the stand-in's own user (its id made once and kept in
// ADV5_DATA/facebook/user.json), as a user who accepts the login dialog; the session stays on the device
// (ADV5_DATA/facebook/session.json, restored by Init) until LogOut. A login fails only where a test's own call set
// StandInLoginError. A payment dialog answers "cancelled".
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text.Json.Nodes;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public delegate void InitDelegate();

    public static class FB
    {
        /// <summary>Stand-in only: a test's own call makes every login fail with this error until it is reset.</summary>
        public static string StandInLoginError;

        public static bool IsInitialized { get; private set; }

        /// <summary>Stand-in only: forgets the logged-in user and the set error.</summary>
        public static void StandInReset()
        {
            AccessToken.CurrentAccessToken = null;
            StandInLoginError = null;
            IsInitialized = false;
        }

        /// <summary>Restores the session that the device kept from an earlier login.</summary>
        public static void Init(InitDelegate onInitComplete = null)
        {
            Record("Init");
            var session = ReadFile(SessionFile);
            if (session != null && AccessToken.CurrentAccessToken == null)
            {
                AccessToken.CurrentAccessToken = new AccessToken((string)session["token"], (string)session["user_id"]);
            }
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            Record("LogInWithReadPermissions " + string.Join(",", permissions ?? new string[0]));
            if (StandInLoginError != null)
            {
                callback?.Invoke(new LoginResult("{\"error\":" + System.Text.Json.JsonSerializer.Serialize(StandInLoginError) + "}", StandInLoginError, null));
                return;
            }

            var token = new AccessToken(Convert.ToHexString(RandomNumberGenerator.GetBytes(24)).ToLowerInvariant(), OwnUserId());
            AccessToken.CurrentAccessToken = token;
            WriteFile(SessionFile, new JsonObject { ["user_id"] = token.UserId, ["token"] = token.TokenString });
            callback?.Invoke(new LoginResult("{\"user_id\":\"" + token.UserId + "\"}", null, token));
        }

        public static void LogOut()
        {
            Record("LogOut");
            AccessToken.CurrentAccessToken = null;
            if (File.Exists(SessionFile)) File.Delete(SessionFile);
        }

        internal static void Record(string call)
        {
            Console.WriteLine("[Facebook] " + call);
        }

        private static string Folder => Path.Combine(UnityEngine.Application.persistentDataPath, "facebook");

        private static string SessionFile => Path.Combine(Folder, "session.json");

        /// <summary>The stand-in's own Facebook user: a numeric id, as Facebook's are, made once on this machine.</summary>
        private static string OwnUserId()
        {
            var file = Path.Combine(Folder, "user.json");
            var user = ReadFile(file);
            if (user != null) return (string)user["id"];
            var id = "10" + (BitConverter.ToUInt64(RandomNumberGenerator.GetBytes(8), 0) % 10000000000000UL).ToString("D13");
            WriteFile(file, new JsonObject { ["id"] = id });
            return id;
        }

        private static JsonNode ReadFile(string file)
        {
            return File.Exists(file) ? JsonNode.Parse(File.ReadAllText(file)) : null;
        }

        private static void WriteFile(string file, JsonNode node)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, node.ToJsonString());
        }

        public static class Canvas
        {
            public static void Pay(string product, string action = "purchaseitem", int quantity = 1, int? quantityMin = null,
                int? quantityMax = null, string requestId = null, string pricepointId = null, string testCurrency = null,
                FacebookDelegate<IPayResult> callback = null)
            {
                Record($"Canvas.Pay {product} {action} x{quantity}");
                var result = new PayResult("{\"error_code\":1383010,\"error_message\":\"User canceled the order.\"}", "User canceled the order.", 1383010);
                callback?.Invoke(result);
            }
        }
    }
}
