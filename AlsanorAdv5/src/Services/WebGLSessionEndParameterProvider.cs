/*
 * Adds session-end fields: "tscreated" holds the timestamp given at construction and "duration" is
 * always sent as -1, replacing earlier values under those keys.
 */
using System.Collections.Generic;
using Alsanor.Services.Tracking.Parameters;

namespace Alsanor.Adv5.Services
{
    public class WebGLSessionEndParameterProvider : IParameterProvider
    {
        private readonly long lastSessionEndTimestamp;

        public WebGLSessionEndParameterProvider(long lastSessionEndTimestamp)
        {
            this.lastSessionEndTimestamp = lastSessionEndTimestamp;
        }

        public void AddParametersTo(Dictionary<string, object> data)
        {
            data["tscreated"] = lastSessionEndTimestamp;
            data["duration"] = -1;
        }
    }
}
