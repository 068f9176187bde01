using Alsanor.Adv5.Core;
using Alsanor.Adv5.HardReload;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Settings
{
    /// <summary>
    /// Makes the language the player's choice (kept in the settings state and the player prefs,
    /// and saved) and reloads the game, which loads the texts of that language from the start.
    /// </summary>
    public class UpdateLanguageAndReloadCommand : ICommand
    {
        private readonly AlsanorSystemLanguage language;

        [Inject]
        public SettingsStateService SettingsStateService { private get; set; }

        [Inject]
        public IGameStateService GameStateService { private get; set; }

        [Inject]
        public InjectionService InjectionService { private get; set; }

        [Inject]
        public ITrackingService TrackingService { private get; set; }

        public UpdateLanguageAndReloadCommand(AlsanorSystemLanguage language)
        {
            this.language = language;
        }

        public void Execute()
        {
            TrackingService.Track("ui_usage", new System.Collections.Generic.Dictionary<string, object>
            {
                {"feature", "game_settings"},
                {"user_action", "language"},
                {"stype", language.ToIsoCode()},
            });
            GameStateService.Save(() => SettingsStateService.SetUserLanguageIsoCode(language.ToIsoCode()));
            InjectionService.Inject(new HardReloadCommand()).Execute().StartAndCatch();
        }
    }
}
