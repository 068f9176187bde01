// Stands in for the SBS identity service (/identity/v1/users/{id}/...): a Facebook account belongs to one SBS user.
// POST .../facebook links the caller to the account (the token is taken as the Facebook stand-in issued it), or
// answers 409 with the id of the user who holds the account already; POST .../merge then keeps one of the two users
// (other_user_id, kept_user_id): the account goes to the kept user, and the caller's device signs in as it from then
// on (its password is the kept user's too). Links are kept in identity.json.
using System.Linq;
using System.Net;
using System.Text.Json.Nodes;

namespace SbsStandIn
{
    internal static class SbsIdentity
    {
        private const string File = "identity.json";

        public static SbsServerResponse Route(SbsCall call)
        {
            if (call.Parts.Length != 5 || call.Parts[3] != call.UserId) return SbsServerResponse.Of(HttpStatusCode.Forbidden);
            var db = Store.Read(File);
            var facebook = db["facebook"] as JsonObject ?? new JsonObject();
            db["facebook"] = facebook;
            var body = call.Json();
            if (call.Is("POST", "identity", "v1", "users", "*", "facebook"))
            {
                var account = (string)body["facebook_user_id"];
                if (string.IsNullOrEmpty(account) || string.IsNullOrEmpty((string)body["access_token"])) return SbsServerResponse.Of(HttpStatusCode.BadRequest);
                var holder = (string)facebook[account];
                if (holder != null && holder != call.UserId) return SbsServerResponse.Of(HttpStatusCode.Conflict, new JsonObject { ["user_id"] = holder });
                facebook[account] = call.UserId;
                Store.Write(File, db);
                return SbsServerResponse.Of(HttpStatusCode.OK, new JsonObject { ["user_id"] = call.UserId, ["facebook_user_id"] = account });
            }
            if (call.Is("POST", "identity", "v1", "users", "*", "merge"))
            {
                var other = (string)body["other_user_id"];
                var kept = (string)body["kept_user_id"];
                if (string.IsNullOrEmpty(other) || kept != other && kept != call.UserId) return SbsServerResponse.Of(HttpStatusCode.BadRequest);
                foreach (var link in facebook.ToList().Where(link => (string)link.Value == other || (string)link.Value == call.UserId))
                {
                    facebook[link.Key] = kept;
                }
                Store.Write(File, db);
                if (kept != call.UserId) SbsServer.AddDevice(kept, call.UserId);
                return SbsServerResponse.Of(HttpStatusCode.OK, new JsonObject { ["user_id"] = kept });
            }
            return null;
        }
    }
}
