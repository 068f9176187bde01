/*
 * Plays the sequence that opens a new volume as one chained coroutine. The energy part freezes the
 * energy HUD and grants an energy amount based on the refill setting. It then logs the unlock and
 * the income, saves the game, shows a full-screen energy reward with a three-second pause, and
 * lets the HUD update again. Only after that does the intro part show the loading screen and load
 * the cliffhanger scene additively. It then initialises that scene with the volume's intro movie,
 * pauses music while the movie plays, resumes the music and hides the loading screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using Alsanor.Adv5.Cliffhanger;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.EnergyFullScreenReward;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.Loading;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.SceneBrowser
{
    public class StartNewVolumeCommand : ICommandAsync
    {
        [Inject]
        public SceneLoader SceneLoader { private get; set; }

        [Inject]
        public HudViewControllerService HudViewControllerService { private get; set; }

        [Inject]
        public IGameStateService GameStateService { private get; set; }

        [Inject]
        public EnergyStateService EnergyStateService { private get; set; }

        [Inject]
        public InjectionService InjectionService { private get; set; }

        [Inject]
        public LoadingController LoadingController { private get; set; }

        [Inject]
        public AudioService AudioService { private get; set; }

        [Inject]
        public TutorialStateService TutorialStateService { private get; set; }

        [Inject]
        public ITrackingService TrackingService { private get; set; }

        [Inject]
        public EnergyOfferConfigService EnergyOfferConfigService { private get; set; }

        [Inject]
        public ConstantsConfigService ConstantsConfigService { private get; set; }

        private readonly int volume;

        /// <summary>
        /// Filled with the volume number, so volume 3 gives
        /// cliffhangers/cliffhanger-introvol3-stream.mp4.
        /// </summary>
        private const string IntroMoviePathFormat = "cliffhangers/cliffhanger-introvol{0}-stream.mp4";

        private string IntroMoviePath => string.Format(IntroMoviePathFormat, volume);

        public StartNewVolumeCommand(int volume)
        {
            this.volume = volume;
        }

        public IEnumerator Execute()
        {
            return Coroutines.Coroutines.ContinueWith(AddEnergyAndShowFullScreenEnergyReward(),
                ShowVolumeIntroMovie);
        }

        private IEnumerator ShowVolumeIntroMovie()
        {
            // Each step starts only after the previous one ends: loading screen, scene load,
            // controller init, music pause, movie play, music resume, then the loading screen is
            // hidden, so music stays paused for the whole movie.
            return Coroutines.Coroutines.ContinueWith(Coroutines.Coroutines.ContinueWith(LoadingController.Display(true, 0.2f),
                () => SceneLoader.Load<CliffhangerController>(typeof(CliffhangerRoot), LoadSceneMode.Additive, true)),
                controller => Coroutines.Coroutines.ContinueWith(
                    Coroutines.Coroutines.ContinueWith(Coroutines.Coroutines.ContinueWith(Coroutines.Coroutines.ContinueWith(
                            controller.Init(IntroMoviePath, () => { }, false), () =>
                            {
                                AudioService.PauseMusic();
                            }),
                        controller.Play),
                        () => { AudioService.UnPauseMusic(); }),
                    LoadingController.Hide));
        }

        private IEnumerator AddEnergyAndShowFullScreenEnergyReward()
        {
            // The energy HUD is held back from updating while energy is added and the reward
            // shows, and is released only after the reward's three-second wait ends.
            return Coroutines.Coroutines.ContinueWith(Coroutines.Coroutines.ContinueWith(Coroutines.Coroutines.ContinueWith(
                Coroutines.Coroutines.ContinueWith(Coroutines.Coroutines.Empty(),
                    () => { HudViewControllerService.GetController(ResourceType.Energy).PreventUpdate(); }),
                () => { AddEnergyAndUnlockVolume(); }),
                ShowFullScreenEnergyReward),
                () => { HudViewControllerService.GetController(ResourceType.Energy).ContinueUpdate(); });
        }

        private void AddEnergyAndUnlockVolume()
        {
            int energyAmount = GetEnergyAmount();
            TrackNewVolumeUnlocked();
            TrackEnergyIncome(energyAmount);
            // Energy and the seen-volume-transition flag are changed inside the Save callback, and
            // ForceSaveGameState is called straight after to write the state.
            GameStateService.Save(() =>
            {
                EnergyStateService.AddEnergy(energyAmount);
                TutorialStateService.SetSeenVolumeTransitions(volume);
            });
            GameStateService.ForceSaveGameState();
        }

        private IEnumerator ShowFullScreenEnergyReward()
        {
            // Shows the one-bar reward at the current max energy, then waits three seconds before
            // the chain continues.
            return Coroutines.Coroutines.ContinueWith(
                InjectionService.Inject(new DisplayEnergyFullScreenRewardCommand(EnergyRewardType.OneBar,
                    EnergyStateService.EnergyState.MaxEnergy)).Execute(), () => Coroutines.Coroutines.Yield(AwaitConstants.WaitThreeSeconds));
        }

        /// <summary>
        /// Sent before the energy is saved, with the volume number as st2.
        /// </summary>
        private void TrackNewVolumeUnlocked()
        {
            Dictionary<string, object> previousSceneTracking = new Dictionary<string, object>
            {
                { "user_action", "unlock" },
                { "st1", "vol" },
                { "st2", volume }
            };

            TrackingService.Track("journal", previousSceneTracking);
        }

        private int GetEnergyAmount()
        {
            var energyOfferTierConfig =
                EnergyOfferConfigService.GetConfig(ConstantsConfigService.EnergyConstantsConfig
                    .VolumeUnlockRewardTierId);

            // Refill multiplies the maximum: with max energy 20 and a refill of 3, the player
            // receives 60 energy.
            return EnergyStateService.EnergyState.MaxEnergy * energyOfferTierConfig.Refill;
        }

        private void TrackEnergyIncome(int amount)
        {
            // The currency value is the enum name in lower case, so Energy becomes energy.
            var incomeParameters = new Dictionary<string, object>
            {
                {"stype", "free_reward"},
                {"stype2", "volume_unlock"},
                {"currency", ResourceType.Energy.ToString().ToLower()},
                {"qty", amount}
            };

            TrackingService.Track("income", incomeParameters);
        }
    }
}
