// Stands in for the SBS admin tool service: the commands that the operator queues for a user (admintool/<user
// id>.json, an array of {uuid, name, argument, created_at}). GET /admintool/v1/commands hands the caller the ones
// not done yet; POST /admintool/v1/commands/completed takes [{uuid, success, completed_at}] and keeps each
// report with its command, which is then done.
using System;
using System.Net;
using System.Text.Json.Nodes;

namespace SbsStandIn
{
    public static class SbsAdminTool
    {
        internal static SbsServerResponse Route(SbsCall call)
        {
            var file = Store.UserFile("admintool", call.UserId);
            var commands = Store.ReadOrNull(file) as JsonArray ?? new JsonArray();
            if (call.Is("GET", "admintool", "v1", "commands"))
            {
                var pending = new JsonArray();
                foreach (var command in commands)
                {
                    if (command["completed_at"] == null) pending.Add(command.DeepClone());
                }
                return SbsServerResponse.Of(HttpStatusCode.OK, pending);
            }
            if (!call.Is("POST", "admintool", "v1", "commands", "completed")) return null;
            foreach (var report in (JsonArray)call.Json())
            {
                foreach (var command in commands)
                {
                    if ((string)command["uuid"] != (string)report["uuid"]) continue;
                    command["success"] = (bool?)report["success"] ?? false;
                    command["completed_at"] = (long?)report["completed_at"] ?? DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                }
            }
            Store.Write(file, commands);
            return SbsServerResponse.Of(HttpStatusCode.OK, new JsonObject());
        }
    }
}
