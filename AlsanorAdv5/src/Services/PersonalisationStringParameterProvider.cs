/*
 * Sends a personalisation string, fixed when the provider is constructed, under "pers_segments" in
 * each payload it fills, replacing any earlier value.
 */
using System.Collections.Generic;
using Alsanor.Services.Tracking.Parameters;

namespace Alsanor.Adv5.Services
{
    public class PersonalisationStringParameterProvider : IParameterProvider
    {
        private readonly string personalisationString;

        public PersonalisationStringParameterProvider(string personalisationString)
        {
            this.personalisationString = personalisationString;
        }
        
        public void AddParametersTo(Dictionary<string, object> data)
        {
            data["pers_segments"] = personalisationString;
        }
    }
}
