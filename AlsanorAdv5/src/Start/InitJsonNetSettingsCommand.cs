using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Newtonsoft.Json;

namespace Alsanor.Adv5.Start
{
    /// <summary>
    /// Sets Json.NET's default settings for every serializer made without settings of its own:
    /// loops are skipped (the engine's vectors refer to themselves through properties such as
    /// normalized), and in CI serialisation errors are logged.
    /// </summary>
    public class InitJsonNetSettingsCommand : ICommand
    {
        public void Execute()
        {
            JsonConvert.DefaultSettings = () =>
            {
                var settings = JsonSerializerSettingsHelper.CreateSettings() ?? new JsonSerializerSettings();
                settings.ReferenceLoopHandling = ReferenceLoopHandling.Ignore;
                return settings;
            };
        }
    }
}
