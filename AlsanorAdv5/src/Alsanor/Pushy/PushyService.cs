using System.Collections.Generic;
using UnityEngine;
using Alsanor.Core.Data;
using Alsanor.Core.Extensions;
using Alsanor.Core.Network;
using Alsanor.Core.Storage;
using Alsanor.Core.Utilities;
using Alsanor.Pushy.Storage;
using Alsanor.Services;
using Alsanor.Services.Authentication;

namespace Alsanor.Pushy
{
    /// <summary>
    /// Register outcome; the defaults mean success with an empty error.
    /// </summary>
    public class PushyRegisterResult
    {
        public PushyRegisterResult(bool isSuccess = true, string errorMessage = "")
        {
            IsSuccess = isSuccess;
            ErrorMessage = errorMessage;
        }

        public bool IsSuccess { get; private set; }
        public string ErrorMessage { get; private set; }
    }

    /// <summary>
    /// Facade that always delegates to DefaultPushyService.
    /// </summary>
    public class PushyService : IPushyService
    {
        private IPushyService _service;

        /// <summary>
        /// Uses the shared SBS networking and authentication with storage in PlayerPrefs.
        /// </summary>
        public PushyService() : this(SBS.Networking,
                                    SBS.Authentication,
                                    new PlayerPrefsStorage())
        {
        }

        public PushyService(ISbsNetworking networking,
                            SbsAuthentication authentication,
                            ISbsStorage storage)
        {
            _service =
                new DefaultPushyService(networking, authentication, storage);
        }

        /// <summary>
        /// timeout is passed through unchanged; its unit is set by the inner service.
        /// </summary>
        public IEnumerator<PushyRegisterResult> Register(string userId,
                                                         string token,
                                                         string language,
                                                         string[] tags,
                                                         int timeout = 10)
        {
            return _service.Register(userId, token, language, tags, timeout);
        }

        public void Send(string receiverUserId,
                         string templateId,
                         Dictionary<string, string> vars,
                         int timeout = 10)
        {
            _service.Send(receiverUserId, templateId, vars, timeout);
        }

        public void Send(string receiverUserId,
                         string templateId,
                         string title,
                         string body,
                         string[] tags,
                         int timeout = 10)
        {
            _service.Send(receiverUserId,
                          templateId,
                          title,
                          body,
                          tags,
                          timeout);
        }
    }
}
