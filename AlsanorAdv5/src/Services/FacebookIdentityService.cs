/*
 * Makes one or two signed POST calls for the current SBS user, each with the same timeout.
 * AssociateWithFacebook posts the Facebook id and access token, and a success ends there. A
 * conflict whose body names another user leads to the merge handler and then to Merge. Any other
 * error ends as AssociationError. Merge posts the other id and the kept id, and switches the
 * authenticated user id when the other user is kept.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Alsanor.Coroutines;
using Alsanor.Core.Network;
using Alsanor.Services.Identity;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using static Alsanor.Services.SBS;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Links the signed-in SBS user with a Facebook account on the game server. When the Facebook
    /// account already belongs to another SBS user, the merge handler gets both user ids (this
    /// one, then the other) and yields the id to keep; the server then merges the two users into
    /// it.
    /// </summary>
    public class FacebookIdentityService
    {
        readonly NLog.Log Log = NLog.Log.Logger<FacebookIdentityService>();

        readonly ISbsNetworking networking;

        public FacebookIdentityService(ISbsNetworking networking)
        {
            this.networking = networking;
        }

        public IEnumerator<IdentityResult> AssociateWithFacebook(string facebookUserId, string accessToken,
            Func<string, string, IEnumerator<string>> mergeHandler, int timeout)
        {
            // Read once and reused for the merge request and for the check of which user was kept.
            string userId = Authentication.GetUserContext().user_id;
            var request = new SbsRequest
            {
                Method = HttpMethod.POST,
                Path = string.Format("/identity/v1/users/{0}/facebook", Uri.EscapeDataString(userId)),
                Body = JsonConvert.SerializeObject(new Dictionary<string, string>
                {
                    { "facebook_user_id", facebookUserId },
                    { "access_token", accessToken }
                }),
                UserContext = Authentication.GetUserContext(),
                UseSignature = true,
                TimeoutInSeconds = timeout
            };

            return networking.Send(request).ContinueWith<SbsResponse, IdentityResult>(response =>
            {
                if (!response.HasError())
                {
                    return Coroutines.Coroutines.Yield(IdentityResult.AssociationSuccess);
                }

                // Only a 409 Conflict whose body parses to a user_id counts as linked elsewhere. A
                // conflict without it gives null and ends as AssociationError.
                string otherUserId = response.StatusCode == HttpStatusCode.Conflict ? OtherUserId(response) : null;
                if (otherUserId == null)
                {
                    Log.Warn("Facebook association failed: {0}", response.StatusCode);
                    return Coroutines.Coroutines.Yield(IdentityResult.AssociationError);
                }

                // Merge starts only once the handler's coroutine has yielded the kept id.
                return mergeHandler(userId, otherUserId)
                    .ContinueWith<string, IdentityResult>(keptUserId => Merge(userId, otherUserId, keptUserId, timeout));
            });
        }

        IEnumerator<IdentityResult> Merge(string userId, string otherUserId, string keptUserId, int timeout)
        {
            var request = new SbsRequest
            {
                Method = HttpMethod.POST,
                Path = string.Format("/identity/v1/users/{0}/merge", Uri.EscapeDataString(userId)),
                Body = JsonConvert.SerializeObject(new Dictionary<string, string>
                {
                    { "other_user_id", otherUserId },
                    { "kept_user_id", keptUserId }
                }),
                UserContext = Authentication.GetUserContext(),
                UseSignature = true,
                TimeoutInSeconds = timeout
            };

            return networking.Send(request).ContinueWith(response =>
            {
                if (response.HasError())
                {
                    Log.Warn("Merge with {0} failed: {1}", otherUserId, response.StatusCode);
                    return IdentityResult.MergeError;
                }

                // When the other user is kept, the local authentication switches to that id, so
                // later requests act as the surviving user.
                if (keptUserId != userId)
                {
                    Authentication.UpdateUserId(keptUserId);
                }

                return IdentityResult.MergeSuccess;
            });
        }

        static string OtherUserId(SbsResponse response)
        {
            try
            {
                // A body without user_id gives null through the cast. Malformed JSON throws a
                // JsonException subtype, which is caught and also gives null.
                return (string)JObject.Parse(response.BodyString)["user_id"];
            }
            catch (JsonException)
            {
                return null;
            }
        }
    }
}
