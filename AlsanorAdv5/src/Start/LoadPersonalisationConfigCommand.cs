/*
 * Fetches the personalisation config with a signed GET that is tried up to twice, and always
 * yields a config: the parsed body on a 200 response, otherwise a new default
 * PersonalisationConfig.
 */
using System.Collections.Generic;
using NLog;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Core.Network;
using Alsanor.Coroutines;
using Alsanor.Foundation.Json;
using static Alsanor.Services.SBS;

namespace Alsanor.Adv5.Start
{
    using Coroutines = Alsanor.Coroutines.Coroutines;
    public class LoadPersonalisationConfigCommand : IResultCommandAsync<PersonalisationConfig>
    {
        readonly NLog.Log Log = NLog.Log.Logger<LoadPersonalisationConfigCommand>();

        public IEnumerator<PersonalisationConfig> Execute()
        {
            return Coroutines
                .Catch(Coroutines
                        .ContinueWith(Coroutines.Catch(Coroutines.Catch(Networking.Send(CreateRequest(5)), exception =>
                        {
                            Log.Warn("error while fetching personalisation config, retry 1/2");
                            return Networking.Send(CreateRequest(15));
                        }), exception =>
                        {
                            Log.Warn("error while fetching personalisation config, retry 2/2");
                            return new SbsResponse(exception);
                        }),
                            response =>
                            {
                                // For example, if the 5 second request fails and the 15 second
                                // retry returns 200, the body is deserialised; any other status
                                // yields an empty config.
                                return (int)response.StatusCode != 200
                                    ? new PersonalisationConfig()
                                    : response.BodyString.Wrap().Deserialize<PersonalisationConfig>();
                            }),
                    exception =>
                        {
                            // Reached when the mapping step throws, such as on a body that does
                            // not deserialise, so the caller still receives a config.
                            Log.Warn("error while parsing personalisation config");
                            return new PersonalisationConfig();
                        }
                );
        }

        /// <summary>
        /// Builds a fresh request each time because the two attempts differ only in their timeout.
        /// </summary>
        private static SbsRequest CreateRequest(int timeout)
        {
            var request = new SbsRequest();
            request.Method = HttpMethod.GET;
            request.Path = "/personalization/v1/attributes";
            request.TimeoutInSeconds = timeout;
            request.UserContext = Authentication.GetUserContext();
            request.UseSignature = true;
            return request;
        }
    }
}
