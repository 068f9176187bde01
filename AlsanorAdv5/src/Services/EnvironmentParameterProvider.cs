/*
 * Writes the current app environment's ID into the given tracking data under "env", replacing any
 * value already there.
 */
using Alsanor.Adv5.Core;
using Alsanor.Services.Tracking.Parameters;
using System.Collections.Generic;

namespace Alsanor.Adv5.Services
{
    public class EnvironmentParameterProvider : IParameterProvider
    {
        public EnvironmentParameterProvider()
        {
        }
        public void AddParametersTo(Dictionary<string, object> data)
        {
            data["env"] = AppEnvironment.GetCurrent().EnvironmentID;
        }
    }
}
