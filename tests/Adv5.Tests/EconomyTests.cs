using System;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Loading;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Settings;
using Alsanor.Adv5.Start;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;

namespace Adv5.Tests
{
    /// <summary>
    /// The store, the daily login bonus, the holiday sale and the settings through the game's own
    /// popups and commands. The bundled config gives the store products (coins_small: 250 coins for
    /// 10 diamonds; diamonds_small: 20 diamonds for money) and the daily rewards (100 coins, then
    /// 200 coins, ...); the stand-in store refuses every payment.
    /// </summary>
    public partial class EconomyTests : TestGame
    {
        private static readonly DateTime Start = new DateTime(2026, 3, 1, 9, 0, 0, DateTimeKind.Utc);

        private IScheduler scheduler;

        [Fact]
        public void ChangingTheLanguageInTheSettingsChangesATextAfterTheReload()
        {
            StartGame();
            Run(injectionService.Inject(new InitBundledLocalesCommand()).Execute());
            Assert.Equal("Music", Get<LocalisationService>().GetText("popup.settings.music"));

            // The running game shows its loading screen behind everything; the reload uses it.
            Run(Get<SceneLoader>().Load<LoadingController>(typeof(LoadingRoot)));
            injectionService.Inject(new UpdateLanguageAndReloadCommand(AlsanorSystemLanguage.German)).Execute();
            Engine.RunFrames(10);

            // The app starts again and loads the texts of the chosen language.
            StartGame(false);
            Run(injectionService.Inject(new InitBundledLocalesCommand()).Execute());
            Assert.Equal(AlsanorSystemLanguage.German, Get<LocalisationService>().CurrentLanguage);
            Assert.Equal("Musik", Get<LocalisationService>().GetText("popup.settings.music"));
        }

        /// <summary>
        /// A start of the program: the binder, the clock, the sign-in, the bundled config, the state.
        /// </summary>
        private void StartGame(bool signIn = true)
        {
            if (!signIn)
            {
                Engine.Reset();
                SetupBinding();
            }
            else
            {
                SignIn();
            }

            scheduler = Get<IScheduler>();
            scheduler.Init(Start);
            LoadConfig();
            LoadState();
        }
    }
}
