/*
 * Builds Json.NET settings whose error callback logs a warning with the sender, the current
 * object, and the JSON path and member where (de)serialisation failed. Settings are created only
 * in the CI environment; everywhere else callers get null and no error handler is attached.
 */
using Newtonsoft.Json;
using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    public class JsonSerializerSettingsHelper
    {
        private static readonly NLog.Log Log = NLog.Log.Logger<JsonSerializerSettingsHelper>();

        public static JsonSerializerSettings CreateSettings()
        {
            if (AppEnvironment.GetCurrent() != AppEnvironment.CI) return null;

            return new JsonSerializerSettings
            {
                Error = (sender, args) =>
                {
                    var message = new System.Text.StringBuilder();
                    message.AppendLine("error while serialising game state");
                    message.AppendLine(string.Format("sender: {0}", sender));
                    message.AppendLine(string.Format("current: {0}", args.CurrentObject));
                    message.AppendLine(string.Format("path: {0}", args.ErrorContext.Path));
                    message.AppendLine(string.Format("member: {0}", args.ErrorContext.Member));
                    Log.Warn(message.ToString());
                }
            };
        }

    }
}
