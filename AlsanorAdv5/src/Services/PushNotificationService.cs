using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;
using Alsanor.Pushy;
using static Alsanor.Services.SBS;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Push notifications through Pushy, the game server's push service. The platform variant
    /// receives the device token and the notification that opened the game; this base registers
    /// the token for the signed-in player in the player's language (again when the language
    /// changes), sends other players' notifications from templates, and keeps the opening
    /// notification's data for tracking.
    /// </summary>
    public class PushNotificationService : IPushNotificationService
    {
        readonly NLog.Log Log = NLog.Log.Logger<PushNotificationService>();

        [Inject] public IPushyService PushyService { private get; set; }
        [Inject] public LocalisationService LocalisationService { private get; set; }

        string token;

        public Dictionary<string, object> TrackingParameters { get; private set; } = new Dictionary<string, object>();

        public virtual void Init()
        {
            TrackingParameters = new Dictionary<string, object>();
        }

        public void UpdateLanguage()
        {
            if (token != null)
            {
                Register();
            }
        }

        public void Send(string receiverSbsUserId, string templateId)
        {
            Send(receiverSbsUserId, templateId, new Dictionary<string, string>());
        }

        public void Send(string receiverSbsUserId, string templateId, Dictionary<string, string> vars)
        {
            PushyService.Send(receiverSbsUserId, templateId, vars ?? new Dictionary<string, string>());
        }

        /// <summary>
        /// Called by the platform variant with the device's push token.
        /// </summary>
        protected void UpdateToken(string deviceToken)
        {
            token = deviceToken;
            Register();
        }

        /// <summary>
        /// Called by the platform variant with the data of the notification that opened the game.
        /// </summary>
        protected void UpdateNotificationTracking(Dictionary<string, object> notification)
        {
            TrackingParameters = notification == null
                ? new Dictionary<string, object>()
                : new Dictionary<string, object>(notification);
        }

        void Register()
        {
            string userId = Authentication.GetUserContext().user_id;
            string language = LocalisationService.CurrentLanguage.ToPushyCode();
            PushyService.Register(userId, token, language, new string[0])
                .ContinueWith(result =>
                {
                    if (!result.IsSuccess)
                    {
                        Log.Warn("Push registration failed: {0}", result.ErrorMessage);
                    }
                })
                .StartAndCatch();
        }

        public virtual void Dispose()
        {
            token = null;
        }
    }
}
