/*
 * Adds session-start tracking fields: the push notification parameters, the personalisation
 * consent flag, a fixed ad flag and the SafeDK user ID. Prepare and Dispose do nothing, so the
 * provider keeps no state between calls.
 */
using System.Collections.Generic;
using Alsanor.SafeDK;
using Alsanor.Services.Tracking.Parameters;

namespace Alsanor.Adv5.Services
{
    public class SessionStartParameterProvider : IPrepareParameterProvider
    {
        [Inject]
        public IPushNotificationService PushNotificationService { private get; set; }

        [Inject]
        public SettingsStateService SettingsStateService { private get; set; }

        [Inject]
        public ISafeDKService SafeDKService { private get; set; }

        public SessionStartParameterProvider()
        {
        }

        public void Prepare(Dictionary<string, object> data)
        {
        }
        
        public void AddParametersTo(Dictionary<string, object> data)
        {
            foreach (KeyValuePair<string, object> parameter in PushNotificationService.TrackingParameters) 
            {
                data[parameter.Key] = parameter.Value;
            }

            // Written after the push parameters, so these keys win if the push service also
            // supplies them; consent enabled gives 1, otherwise 0.
            data["gdpr_exp"] = SettingsStateService.GetPersonalisationConsentEnabled() ? 1 : 0;
            data["gdpr_ad"] = 0;
            data["safe_dk_id"] = SafeDKService.GetUserId();
        }

        public void Dispose()
        {
        }
    }
}
