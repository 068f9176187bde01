/*
 * Keeps one SBS user per install and game. Authenticate reads the credentials file; without one it
 * POSTs a random device id to create a user, then saves and holds the context from the answer.
 * With a file it opens a signed session using the stored context. GetUserContext and
 * IsAuthenticated reflect the user only after a successful answer. Logout clears both the held
 * state and the file, so the next Authenticate creates a new user.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using Newtonsoft.Json;
using UnityEngine;
using Alsanor.Coroutines;
using Alsanor.Core.Exceptions.Network;
using Alsanor.Core.Network;

namespace Alsanor.Services.Authentication
{
    /// <summary>
    /// Signs the player in to SBS. The first start creates a user on the server and keeps its
    /// credentials in a file of the game's data folder; every later start signs in with them, so
    /// the player stays the same user until Logout.
    /// </summary>
    public class SbsAuthentication : ISbsAuthentication
    {
        private readonly ISbsNetworking networking;
        private readonly string gameId;
        /// <summary>
        /// Null until sign-in or UpdateUserId; callers read it through GetUserContext.
        /// </summary>
        private UserContext userContext;
        private bool authenticated;

        public SbsAuthentication(ISbsNetworking networking, string gameId)
        {
            this.networking = networking;
            this.gameId = gameId;
        }

        private string CredentialsPath
        {
            // Each game id gets its own file, for example gameId "abc" gives
            // persistentDataPath/sbs/abc.user.json.
            get { return Path.Combine(Application.persistentDataPath, "sbs", gameId + ".user.json"); }
        }

        public IEnumerator<bool> Authenticate(int timeout)
        {
            var stored = LoadCredentials();
            if (stored == null)
            {
                // The device id is a fresh GUID written as 32 hex digits without hyphens, so each
                // creation sends a new one.
                var create = new SbsRequest
                {
                    Method = HttpMethod.POST,
                    Path = "/auth/v1/users",
                    TimeoutInSeconds = timeout,
                    Body = JsonConvert.SerializeObject(new Dictionary<string, string> { { "device_id", Guid.NewGuid().ToString("N") } })
                };
                return networking.Send(create).ContinueWith(response => OnUserCreated(response));
            }

            var session = new SbsRequest
            {
                Method = HttpMethod.POST,
                Path = "/auth/v1/sessions",
                TimeoutInSeconds = timeout,
                UserContext = stored,
                UseSignature = true,
                Body = "{}"
            };
            return networking.Send(session).ContinueWith(response => OnSignedIn(stored, response));
        }

        public void Logout()
        {
            authenticated = false;
            userContext = null;
            if (File.Exists(CredentialsPath))
            {
                File.Delete(CredentialsPath);
            }
        }

        /// <summary>
        /// Switches to another user id (after an identity merge) and keeps it for the next start.
        /// </summary>
        public void UpdateUserId(string userId)
        {
            // Before sign-in, GetUserContext returns a context without credentials, so this then
            // saves a context holding the new id but no credentials, which the next Authenticate
            // will try to open a session with.
            userContext = GetUserContext().Copy();
            userContext.user_id = userId;
            SaveCredentials(userContext);
        }

        public bool IsAuthenticated()
        {
            return authenticated;
        }

        /// <summary>
        /// The signed-in user; before sign-in a context without credentials.
        /// </summary>
        public UserContext GetUserContext()
        {
            return userContext ?? new UserContext();
        }

        public UserContext GetUserContextForUserId(string userId)
        {
            var context = GetUserContext().Copy();
            context.user_id = userId;
            return context;
        }

        private bool OnUserCreated(SbsResponse response)
        {
            // Transport errors throw, so only an answered request reaches the status check.
            ThrowIfNotAnswered(response);
            if (response.StatusCode != HttpStatusCode.Created && response.StatusCode != HttpStatusCode.OK)
            {
                // A refused creation saves nothing, so the next Authenticate tries to create a
                // user again.
                return false;
            }
            var created = JsonConvert.DeserializeObject<UserContext>(response.BodyString);
            // Saving comes first, so a failed write throws before userContext and authenticated
            // are changed.
            SaveCredentials(created);
            userContext = created;
            authenticated = true;
            return true;
        }

        private bool OnSignedIn(UserContext stored, SbsResponse response)
        {
            ThrowIfNotAnswered(response);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                // The stored credentials stay on disk, so the next Authenticate tries the same
                // user again; authenticated keeps its earlier value.
                return false;
            }
            userContext = stored;
            authenticated = true;
            return true;
        }

        private static void ThrowIfNotAnswered(SbsResponse response)
        {
            if (response.Error != null)
            {
                throw new SbsNetworkingRequestFailedException("authentication request failed", response.Error);
            }
        }

        private UserContext LoadCredentials()
        {
            // A missing file yields null, which Authenticate treats as the first start.
            return File.Exists(CredentialsPath)
                ? JsonConvert.DeserializeObject<UserContext>(File.ReadAllText(CredentialsPath))
                : null;
        }

        private void SaveCredentials(UserContext context)
        {
            // Creates the sbs folder if needed; CreateDirectory does nothing when the folder
            // already exists.
            Directory.CreateDirectory(Path.GetDirectoryName(CredentialsPath));
            File.WriteAllText(CredentialsPath, JsonConvert.SerializeObject(context));
        }
    }
}
