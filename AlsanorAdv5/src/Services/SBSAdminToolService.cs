/*
 * Fetches the signed-in player's admin tool commands from the server and reports back the ones
 * that ran. LoadCommands sends a GET through Send, parses the body as a JSON array and turns each
 * element into a command with Create. The caller runs the commands and passes the same list to
 * CompleteCommands, which stamps every unreported command and POSTs it. Send attaches the user
 * context, signs the request and turns an error response into an exception.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Core.Exceptions.Network;
using Alsanor.Core.Network;
using Alsanor.Coroutines;
using Alsanor.UnityFramework.AdminTool;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using static Alsanor.Services.SBS;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// The admin tool's commands that the game server keeps for the signed-in player. Each command
    /// is created by its name (the AdminToolCommand named name + "AdminCommand", or name +
    /// "Command"), injected and filled from the server's fields and its arguments; one that can't
    /// be read becomes a NullAdminToolCommand, which fails. CompleteCommands reports the commands
    /// that ran with their success and completion time.
    /// </summary>
    public class SBSAdminToolService : IAdminToolService
    {
        const int TimeoutInSeconds = 20;

        readonly NLog.Log Log = NLog.Log.Logger<SBSAdminToolService>();

        [Inject] public InjectionService InjectionService { private get; set; }
        [Inject] public IScheduler Scheduler { private get; set; }

        public IEnumerator<List<AdminToolCommand>> LoadCommands()
        {
            return Send(HttpMethod.GET, "/admintool/v1/commands", null)
                .ContinueWith(response => JArray.Parse(response.BodyString).Select(Create).ToList());
        }

        /// <summary>
        /// There is no yield here, so the stamping and the log run when this method is called,
        /// before the returned enumerator is stepped.
        /// </summary>
        public IEnumerator CompleteCommands(List<AdminToolCommand> commands)
        {
            var report = new List<Dictionary<string, object>>();
            // Only commands whose CompletedAt is still DateTime.MinValue are stamped and reported,
            // so one reported by an earlier call is skipped. For example, with three commands of
            // which one was stamped before, the report has two entries and the log says 2.
            foreach (var command in commands.Where(c => c.CompletedAt == DateTime.MinValue))
            {
                command.CompletedAt = Scheduler.UtcNow;
                report.Add(new Dictionary<string, object>
                {
                    { "uuid", command.Uuid }, { "success", command.Success }, { "completed_at", command.CompletedAt.ToUnixTimestamp() }
                });
            }

            Log.Info("{0} admin tool commands completed", report.Count);
            return Send(HttpMethod.POST, "/admintool/v1/commands/completed", JsonConvert.SerializeObject(report)).ContinueWith(response => { });
        }

        AdminToolCommand Create(JToken json)
        {
            var name = (string) json["name"];
            try
            {
                // Takes the first non-abstract AdminToolCommand subtype in that assembly named
                // name plus AdminCommand or name plus Command. For the name GiveCoins, either
                // GiveCoinsAdminCommand or GiveCoinsCommand matches, whichever GetTypes returns
                // first. If nothing matches, First throws, and the catch below turns that into a
                // NullAdminToolCommand.
                var type = typeof(AdminToolCommand).Assembly.GetTypes().First(t => !t.IsAbstract
                    && typeof(AdminToolCommand).IsAssignableFrom(t) && (t.Name == name + "AdminCommand" || t.Name == name + "Command"));
                var command = InjectionService.CreateAndInject<AdminToolCommand>(type);
                // PopulateObject fills the command's own JSON members from the whole object. The
                // argument token goes separately to DeserializeArguments, and only when it is
                // present and not JSON null.
                JsonConvert.PopulateObject(json.ToString(), command);
                var arguments = json["argument"];
                if (arguments != null && arguments.Type != JTokenType.Null)
                {
                    command.DeserializeArguments(arguments);
                }

                return command;
            }
            catch (Exception e)
            {
                Log.Warn("admin tool command {0} can't be read: {1}", name, e.Message);
                return new NullAdminToolCommand { Name = name, Uuid = (string) json["uuid"] };
            }
        }

        IEnumerator<SbsResponse> Send(HttpMethod method, string path, string body)
        {
            var request = new SbsRequest
            {
                Method = method,
                Path = path,
                Body = body,
                UserContext = Authentication.GetUserContext(),
                UseSignature = true,
                TimeoutInSeconds = TimeoutInSeconds
            };
            return Networking.Send(request).ContinueWith(response =>
            {
                if (response.HasError())
                {
                    // The exception message carries method, path and status code, for example "GET
                    // /admintool/v1/commands failed with 500".
                    throw new SbsNetworkingRequestFailedException(string.Format("{0} {1} failed with {2}", method, path, response.StatusCode), response.Error);
                }
                return response;
            });
        }
    }
}
