/*
 * Ends a spot-the-difference round. It saves the used try and the scene points, sends a tracking
 * event, pauses the round timer, then shows a score popup. When the popup is dismissed, it shows
 * the loading screen and loads the island scene. Completion is decided by comparing the
 * differences found with the tier's difference count, and that check picks both the saved finished
 * flag and the popup variant.
 */
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Loading;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Services.SpotTheDifference;
using Alsanor.Adv5.Shared;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.SpotTheDifference
{
    public class FinishSpotTheDifferenceSceneCommand : ICommand
    {
        [Inject]
        public PopupLoader PopupLoader { private get; set; }
        [Inject]
        public LoadingController LoadingController { private get; set; }
        [Inject]
        public SceneLoader SceneLoader { private get; set; }
        [Inject]
        public SpotTheDifferenceSession Session { private get; set; }
        [Inject]
        public SceneScoring SceneScoring { private get; set; }
        [Inject]
        public SpotTheDifferenceRoundTimerController RoundTimerController { private get; set; }
        [Inject]
        public SpotTheDifferenceStateService SpotTheDifferenceStateService { private get; set; }
        [Inject]
        public IGameStateService GameStateService { private get; set; }
        [Inject]
        public ITrackingService TrackingService { private get; set; }

        public void Execute()
        {
            // AddScore runs before Track. If Save runs its action right away, the tracked
            // remaining tries already exclude this round's try.
            AddScore();
            Track();
            // The timer is paused only after Track has read TimeElapsed, so the event gets the
            // time used up to this point.
            RoundTimerController.Pause();

            var settings = CreatePopupSettings(Session.DifferencesFound == Session.TierConfig.DifferencesCount);
            // The click result is not used, since only the Confirm button is enabled. Any
            // dismissal leads to the loading screen and then the island scene.
            PopupLoader.ForceLoad<GenericPopupRoot, GenericPopupController>()
                .ContinueWith(controller => controller.Display(null, settings))
                .ContinueWith(clickResult =>
                {
                    LoadingController.Display(false, 0.2f)
                        .ContinueWith(() => SceneLoader.Load<IslandController>(typeof(IslandRoot)))
                        .StartAndCatch();
                })
                .StartAndCatch();
        }

        private void AddScore()
        {
            // The finished flag is true only when every difference of the tier was found. A round
            // that ends early still saves its points, with the flag set to false.
            var sceneFinished = Session.DifferencesFound == Session.TierConfig.DifferencesCount;
            // The try and the points are recorded inside a single Save call.
            GameStateService.Save(() =>
            {
                SpotTheDifferenceStateService.UseTry();
                SpotTheDifferenceStateService.AddScenePoints(Session.SceneConfig.SceneId, SceneScoring.GetTotalScore(), sceneFinished);
            });
        }

        private GenericPopupSettings CreatePopupSettings(bool allFound)
        {
            // Lists each bonus from SceneScoring on one line and the total on the next, so the
            // popup shows how the total was reached.
            string message = $"base-score:{SceneScoring.BaseScore}, time-bonus:{SceneScoring.GetTimeBonus()}, accuracy-bonus:{SceneScoring.GetAccuracyBonus()}, hint-bonus:{SceneScoring.GetHintBonus()}, completion-bonus:{SceneScoring.GetCompletionBonus()}, scene-bonus:{SceneScoring.GetSceneBonus()}\nTotal Score: {SceneScoring.GetTotalScore()}";

            // The title adds one to the tier, so tier 0 reads "Tier 1 finished!". Any round that
            // ends with differences left gets the "Time is out!" variant.
            return allFound
                ? new GenericPopupSettings
                {
                    TitleText = $"Tier {Session.TierConfig.Tier + 1} finished!",
                    MessageText = message,
                    ButtonText = "OK",
                    CharacterId = "mr_talbot",
                    CharacterMood = "happy",
                    EnabledButtons = GenericPopupButtons.Confirm,
                    Color = GenericPopupButtonColor.Green,
                    ButtonHighlight = true
                }
                : new GenericPopupSettings
                {
                    TitleText = "Time is out!",
                    MessageText = message,
                    ButtonText = "OK",
                    CharacterId = "mr_talbot",
                    CharacterMood = "idle",
                    EnabledButtons = GenericPopupButtons.Confirm,
                    Color = GenericPopupButtonColor.Green,
                    ButtonHighlight = true
                };
        }

        private void Track()
        {
            var trackArgs = new Dictionary<string, object>();
            trackArgs["event_type"] = "std";
            // The last reset time is sent as a Unix timestamp, next to the score, time used,
            // hints, remaining tries and tier.
            trackArgs["reset_at"] = SpotTheDifferenceStateService.State.LastReset.ToUnixTimestamp();
            trackArgs["score"] = SceneScoring.GetTotalScore();
            trackArgs["time_used"] = SceneScoring.RoundTimerController.TimeElapsed;
            trackArgs["hint"] = SceneScoring.TotalHintsUsed;
            trackArgs["tries"] = SpotTheDifferenceStateService.GetRemainingTries();
            trackArgs["std_tier"] = Session.TierConfig.Tier;
            TrackingService.Track("jjevent", trackArgs);
        }
    }
}
