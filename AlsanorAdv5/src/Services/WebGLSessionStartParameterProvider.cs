/*
 * Copies the page's query parameters into the payload, then adds the consent flag and a fixed zero
 * ad flag.
 */
using Alsanor.Services.Tracking.Parameters;
using System.Collections.Generic;

namespace Alsanor.Adv5.Services
{
    public class WebGLSessionStartParameterProvider : WebGLParameterProvider
    {
        public WebGLSessionStartParameterProvider() { }

        [Inject]
        public SettingsStateService SettingsStateService { private get; set; }

        public override void AddParametersTo(Dictionary<string, object> data)
        {
            foreach (KeyValuePair<string, string> parameter in parameters.QueryParameters)
            {
                data[parameter.Key] = parameter.Value;
            }

            // Set after the copy, so a query parameter named gdpr_exp or gdpr_ad is overwritten;
            // gdpr_ad=1 from the page ends up as 0.
            data["gdpr_exp"] = SettingsStateService.GetPersonalisationConsentEnabled() ? 1 : 0;
            data["gdpr_ad"] = 0;
        }
    }
}
