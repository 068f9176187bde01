// Stands in for the SBS anonymous peer group service (/peergroups/v1/users...): players who register with the
// same grouping values (language, ...) share a group, and each member's registered data is kept in a file.
// POST registers the caller (201 new, 200 already in that group), GET reads the caller's group, PUT replaces
// the caller's data; GET and PUT answer 404 for a caller in no group.
using System.Linq;
using System.Net;
using System.Text.Json.Nodes;

namespace SbsStandIn
{
    internal static class SbsPeerGroups
    {
        private const string File = "peergroups.json";

        public static SbsServerResponse Route(SbsCall call)
        {
            var db = Store.Read(File);
            var groups = db["groups"] as JsonObject ?? new JsonObject();
            var members = db["members"] as JsonObject ?? new JsonObject();
            db["groups"] = groups;
            db["members"] = members;
            var response = Dispatch(call, groups, members);
            if (call.Method != "GET") Store.Write(File, db);
            return response;
        }

        private static SbsServerResponse Dispatch(SbsCall call, JsonObject groups, JsonObject members)
        {
            string me = call.UserId;
            string current = (string)members[me];
            if (call.Is("POST", "peergroups", "v1", "users"))
            {
                var body = call.Json();
                var groupBy = body["group_by"] as JsonObject ?? new JsonObject();
                var groupId = string.Join("|", groupBy.OrderBy(p => p.Key).Select(p => p.Key + "=" + (string)p.Value));
                if (groupId.Length == 0) groupId = "default";
                if (current != null && current != groupId) (groups[current]?["users"] as JsonObject)?.Remove(me);
                var group = groups[groupId] as JsonObject ?? new JsonObject { ["group_id"] = groupId, ["users"] = new JsonObject() };
                groups[groupId] = group;
                var users = (JsonObject)group["users"];
                users[me] = body["user_data"]?.DeepClone();
                members[me] = groupId;
                return SbsServerResponse.Of(current == groupId ? HttpStatusCode.OK : HttpStatusCode.Created, group.DeepClone());
            }
            if (current == null || !(groups[current] is JsonObject mine)) return SbsServerResponse.Of(HttpStatusCode.NotFound);
            if (call.Is("GET", "peergroups", "v1", "users")) return SbsServerResponse.Of(HttpStatusCode.OK, mine.DeepClone());
            if (call.Is("PUT", "peergroups", "v1", "users"))
            {
                ((JsonObject)mine["users"])[me] = call.Json().DeepClone();
                return SbsServerResponse.Of(HttpStatusCode.NoContent);
            }
            return null;
        }
    }
}
