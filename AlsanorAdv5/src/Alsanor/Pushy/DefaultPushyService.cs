/*
 * Sends push registrations and messages as signed POST requests. Register serializes the
 * registration to JSON, compares it with the text saved under one storage key, and only calls the
 * server when the two differ. The text is saved only after a successful answer, so a failed
 * registration is sent again on the next call. Both Send overloads build a message dictionary and
 * pass it to SendMessage, which starts the request and returns at once, so callers never learn the
 * outcome.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using Alsanor.Coroutines;
using Alsanor.Core.Network;
using Alsanor.Core.Storage;
using Alsanor.Services.Authentication;

namespace Alsanor.Pushy
{
    /// <summary>
    /// Push registration and messages over SBS. A registration is sent only when token, language
    /// or tags differ from the last successful one, which the storage keeps; messages are sent
    /// without waiting for the answer.
    /// </summary>
    public class DefaultPushyService : IPushyService
    {
        private const string RegistrationKey = "pushy_registration";

        private readonly ISbsNetworking _networking;
        private readonly SbsAuthentication _authentication;
        private readonly ISbsStorage _storage;

        public DefaultPushyService(ISbsNetworking networking, SbsAuthentication authentication, ISbsStorage storage)
        {
            _networking = networking;
            _authentication = authentication;
            _storage = storage;
        }

        public IEnumerator<PushyRegisterResult> Register(string userId, string token, string language, string[] tags, int timeout = 10)
        {
            // Null tags become an empty array, so a registration with null tags and one with no
            // tags serialize alike and count as the same.
            var registration = JsonConvert.SerializeObject(new Dictionary<string, object>
            {
                {"user_id", userId}, {"token", token}, {"language", language}, {"tags", tags ?? new string[0]}
            });
            if (_storage.Exists(RegistrationKey) && _storage.Load(RegistrationKey).Data == registration)
            {
                // For an unchanged registration this returns a coroutine yielding a success
                // result, and no request is sent.
                return Coroutines.Coroutines.Yield(new PushyRegisterResult());
            }

            var request = CreateRequest("/pushy/v1/register", registration, timeout);
            return _networking.Send(request).ContinueWith(response =>
            {
                if (response.HasError())
                {
                    // The failure result carries the numeric status code and the response body
                    // text.
                    return new PushyRegisterResult(false, string.Format("/pushy/register failed: {0} {1}", (int)response.StatusCode, response.BodyString));
                }
                _storage.Save(RegistrationKey, registration, 1);
                return new PushyRegisterResult();
            });
        }

        public void Send(string receiverUserId, string templateId, Dictionary<string, string> vars, int timeout = 10)
        {
            SendMessage(new Dictionary<string, object>
            {
                {"receiver_id", receiverUserId}, {"template_id", templateId}, {"vars", vars ?? new Dictionary<string, string>()}
            }, timeout);
        }

        public void Send(string receiverUserId, string templateId, string title, string body, string[] tags, int timeout = 10)
        {
            SendMessage(new Dictionary<string, object>
            {
                {"receiver_id", receiverUserId}, {"template_id", templateId}, {"title", title}, {"body", body}, {"tags", tags ?? new string[0]}
            }, timeout);
        }

        private void SendMessage(Dictionary<string, object> message, int timeout)
        {
            var request = CreateRequest("/pushy/v1/send_message", JsonConvert.SerializeObject(message), timeout);
            // Start runs the request without the caller waiting; an error answer and a thrown
            // exception both end only in a warning log, with no retry.
            _networking.Send(request)
                       .ContinueWith(response =>
                       {
                           if (response.HasError())
                           {
                               Debug.LogWarningFormat("/pushy/send_message failed: {0}", (int)response.StatusCode);
                           }
                       })
                       .Catch(e => Debug.LogWarningFormat("/pushy/send_message failed: {0}", e.Message))
                       .Start();
        }

        private SbsRequest CreateRequest(string path, string body, int timeout)
        {
            // The user context is read each time a request is built, so a request made before
            // sign-in carries the empty context that GetUserContext returns at that moment.
            return new SbsRequest
            {
                Method = HttpMethod.POST,
                Path = path,
                Body = body,
                UserContext = _authentication.GetUserContext(),
                UseSignature = true,
                TimeoutInSeconds = timeout,
                SendAsBytes = true
            };
        }
    }
}
