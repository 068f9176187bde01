// Stands in for the SBS club service (/social/v2/clubs...): clubs with tiers of members and invitations, kept in a file.
// A player belongs to one club at most; admins edit, delete and set tiers, admins and moderators remove members.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.Json.Nodes;

namespace SbsStandIn
{
    internal static class SbsClubs
    {
        private const string File = "clubs.json";

        public static SbsServerResponse Route(SbsCall call)
        {
            var db = Store.Read(File);
            var clubs = db["clubs"] as JsonObject ?? new JsonObject();
            var invitations = db["invitations"] as JsonObject ?? new JsonObject();
            db["clubs"] = clubs;
            db["invitations"] = invitations;
            var p = call.Parts;
            var response = Dispatch(call, p, clubs, invitations);
            if (call.Method != "GET") Store.Write(File, db);
            return response;
        }

        private static SbsServerResponse Dispatch(SbsCall call, string[] p, JsonObject clubs, JsonObject invitations)
        {
            string me = call.UserId;
            if (call.Is("POST", "social", "v2", "clubs")) return Create(call, clubs, invitations);
            if (call.Is("GET", "social", "v2", "clubs", "member"))
            {
                var mine = ClubOf(clubs, me);
                return mine == null ? Of(HttpStatusCode.NotFound) : Of(HttpStatusCode.OK, new JsonObject { ["sbs_user_id"] = me, ["club"] = Public(mine) });
            }
            if (call.Is("POST", "social", "v2", "clubs", "browse")) return Browse(call, clubs);

            var club = p.Length > 3 ? clubs[p[3]] as JsonObject : null;
            if (club == null) return Of(HttpStatusCode.NotFound);
            var members = (JsonArray)club["members"];

            if (call.Is("GET", "social", "v2", "clubs", "*")) return Of(HttpStatusCode.OK, Public(club));
            if (call.Is("PUT", "social", "v2", "clubs", "*"))
            {
                if (TierOf(club, me) != "admin") return Of(HttpStatusCode.Forbidden);
                var edit = call.Json();
                foreach (var key in new[] { "name", "description", "status", "data" })
                {
                    if (edit[key] != null) club[key] = edit[key].DeepClone();
                }
                return Of(HttpStatusCode.OK, Public(club));
            }
            if (call.Is("DELETE", "social", "v2", "clubs", "*"))
            {
                if (TierOf(club, me) != "admin") return Of(HttpStatusCode.Forbidden);
                clubs.Remove(p[3]);
                return Of(HttpStatusCode.NoContent);
            }
            if (call.Is("POST", "social", "v2", "clubs", "*", "join"))
            {
                if (ClubOf(clubs, me) != null || (string)club["status"] == "closed" || members.Count >= MaxMembers(club)) return Of(HttpStatusCode.Forbidden);
                members.Add(Member(me, "member", p[3]));
                foreach (var invitation in Pending(invitations, p[3]).Where(i => (string)i["sbs_user_id"] == me))
                {
                    invitation["status"] = "accepted";
                }
                return Of(HttpStatusCode.OK, Public(club));
            }
            if (call.Is("DELETE", "social", "v2", "clubs", "*", "members", "*"))
            {
                var target = members.FirstOrDefault(m => (string)m["sbs_user_id"] == p[5]);
                if (target == null) return Of(HttpStatusCode.NotFound);
                var myTier = TierOf(club, me);
                bool allowed = p[5] == me || myTier == "admin" || (myTier == "moderator" && (string)target["tier"] == "member");
                if (!allowed) return Of(HttpStatusCode.Forbidden);
                members.Remove(target);
                if (members.Count == 0) clubs.Remove(p[3]);
                else if ((string)target["tier"] == "admin" && !members.Any(m => (string)m["tier"] == "admin")) members[0]["tier"] = "admin";
                return Of(HttpStatusCode.NoContent);
            }
            if (call.Is("PUT", "social", "v2", "clubs", "*", "members", "*", "promote") || call.Is("PUT", "social", "v2", "clubs", "*", "members", "*", "demote"))
            {
                if (TierOf(club, me) != "admin") return Of(HttpStatusCode.Forbidden);
                var target = members.FirstOrDefault(m => (string)m["sbs_user_id"] == p[5]);
                if (target == null) return Of(HttpStatusCode.NotFound);
                var tier = (string)call.Json()["tier"];
                if (tier != "admin" && tier != "moderator" && tier != "member") return Of(HttpStatusCode.BadRequest);
                if (tier == "admin" && p[5] != me)
                {
                    // A club has one admin: handing it over makes the former admin a moderator.
                    foreach (var m in members.Where(m => (string)m["tier"] == "admin")) m["tier"] = "moderator";
                }
                target["tier"] = tier;
                return Of(HttpStatusCode.OK, Public(club));
            }
            if (call.Is("GET", "social", "v2", "clubs", "*", "invitations"))
            {
                return Of(HttpStatusCode.OK, new JsonArray(Pending(invitations, p[3]).Select(i => i.DeepClone()).ToArray()));
            }
            if (call.Is("POST", "social", "v2", "clubs", "*", "invitations"))
            {
                var invitation = call.Json().AsObject();
                var userId = (string)invitation["sbs_user_id"];
                var type = (string)invitation["type"];
                if (string.IsNullOrEmpty(userId)) return Of(HttpStatusCode.BadRequest);
                if (Pending(invitations, p[3]).Any(i => (string)i["sbs_user_id"] == userId && (string)i["type"] == type)) return Of(HttpStatusCode.BadRequest);
                if (ClubOf(clubs, userId) != null || (type == "join_request" && (string)club["status"] == "closed")) return Of(HttpStatusCode.Forbidden);
                var id = Guid.NewGuid().ToString("N");
                var stored = new JsonObject
                {
                    ["id"] = id, ["sender_id"] = me, ["sbs_user_id"] = userId, ["club_id"] = p[3], ["type"] = type, ["status"] = "pending"
                };
                invitations[id] = stored;
                return Of(HttpStatusCode.Created, stored.DeepClone());
            }
            if (call.Is("DELETE", "social", "v2", "clubs", "*", "invitations", "*"))
            {
                var invitation = invitations[p[5]] as JsonObject;
                if (invitation == null || (string)invitation["club_id"] != p[3]) return Of(HttpStatusCode.NotFound);
                invitation["status"] = "deleted";
                return Of(HttpStatusCode.OK, invitation.DeepClone());
            }
            return null;
        }

        private static SbsServerResponse Create(SbsCall call, JsonObject clubs, JsonObject invitations)
        {
            if (ClubOf(clubs, call.UserId) != null) return Of(HttpStatusCode.Forbidden);
            var request = call.Json();
            var id = Guid.NewGuid().ToString("N");
            // The creator is the only member and the admin, whatever member list the request names.
            var members = new JsonArray { Member(call.UserId, "admin", id) };
            var club = new JsonObject
            {
                ["id"] = id,
                ["name"] = (string)request["name"],
                ["description"] = (string)request["description"],
                ["status"] = (string)request["status"] ?? "open",
                ["data"] = request["data"]?.DeepClone(),
                ["max_members"] = (int?)request["max_members"] is int max && max > 0 ? max : 15,
                ["members"] = members,
                ["created_at"] = DateTime.UtcNow.ToString("o")
            };
            clubs[id] = club;
            return Of(HttpStatusCode.Created, Public(club));
        }

        /// <summary>Clubs of the given users first, then the other open clubs with room, newest first, up to the limit.</summary>
        private static SbsServerResponse Browse(SbsCall call, JsonObject clubs)
        {
            var request = call.Json();
            var users = new HashSet<string>((request["sbs_user_ids"] as JsonArray ?? new JsonArray()).Select(u => (string)u));
            int limit = (int?)request["limit"] ?? 50;
            var all = clubs.Select(c => (JsonObject)c.Value).OrderByDescending(c => (string)c["created_at"]).ToList();
            var friends = all.Where(c => ((JsonArray)c["members"]).Any(m => users.Contains((string)m["sbs_user_id"])));
            var open = all.Where(c => (string)c["status"] != "closed" && ((JsonArray)c["members"]).Count < MaxMembers(c));
            var result = friends.Concat(open).Distinct().Take(limit).Select(c => (JsonNode)Public(c)).ToArray();
            return Of(HttpStatusCode.OK, new JsonArray(result));
        }

        private static JsonObject ClubOf(JsonObject clubs, string userId)
        {
            return clubs.Select(c => (JsonObject)c.Value).FirstOrDefault(c => ((JsonArray)c["members"]).Any(m => (string)m["sbs_user_id"] == userId));
        }

        private static string TierOf(JsonObject club, string userId)
        {
            var member = ((JsonArray)club["members"]).FirstOrDefault(m => (string)m["sbs_user_id"] == userId);
            return member == null ? null : (string)member["tier"];
        }

        private static int MaxMembers(JsonObject club)
        {
            return (int?)club["max_members"] ?? 15;
        }

        private static IEnumerable<JsonObject> Pending(JsonObject invitations, string clubId)
        {
            return invitations.Select(i => (JsonObject)i.Value).Where(i => (string)i["club_id"] == clubId && (string)i["status"] == "pending").ToList();
        }

        private static JsonObject Member(string userId, string tier, string clubId)
        {
            return new JsonObject { ["sbs_user_id"] = userId, ["tier"] = tier, ["club_id"] = clubId };
        }

        private static JsonObject Public(JsonObject club)
        {
            var copy = (JsonObject)club.DeepClone();
            copy.Remove("created_at");
            return copy;
        }

        private static SbsServerResponse Of(HttpStatusCode status, JsonNode body = null)
        {
            return SbsServerResponse.Of(status, body);
        }
    }
}
