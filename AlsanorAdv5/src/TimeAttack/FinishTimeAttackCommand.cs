/*
 * This command ends a time-attack round. It shows a generic popup with the score breakdown, and
 * when the popup returns, it stops the music, shows the loading screen and loads the island scene
 * in single mode. The popup title and character mood depend on whether every item was found. The
 * scoring values are read while the settings are built, before the popup loads, so the message
 * reflects the score at the moment Execute runs.
 */
using UnityEngine.SceneManagement;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Loading;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Shared;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.TimeAttack
{
    public class FinishTimeAttackCommand : ICommand
    {
        [Inject]
        public AudioService AudioService { private get; set; }
        [Inject]
        public LoadingController LoadingController { private get; set; }
        [Inject]
        public SceneLoader SceneLoader { private get; set; }
        [Inject]
        public PopupLoader PopupLoader { private get; set; }
        [Inject]
        public TimeAttackSession Session { private get; set; }
        [Inject]
        public SceneScoring SceneScoring { private get; set; }

        /// <summary>
        /// The click result is ignored. Only the confirm button is enabled, and whatever the popup
        /// returns leads back to the island.
        /// </summary>
        public void Execute()
        {
            var settings = CreatePopupSettings();
            PopupLoader.ForceLoad<GenericPopupRoot, GenericPopupController>().ContinueWith(controller => controller.Display(null, settings))
                .ContinueWith(clickResult =>
                {
                    ReturnToIsland();
                }).StartAndCatch();
        }

        /// <summary>
        /// Music stops first. The island load is chained after the loading screen has displayed,
        /// and single mode unloads the time-attack scene.
        /// </summary>
        private void ReturnToIsland()
        {
            AudioService.StopMusic();
            LoadingController.Display()
                .ContinueWith(() => SceneLoader.Load<IslandController>(typeof(IslandRoot), LoadSceneMode.Single, false))
                .StartAndCatch();
        }

        private GenericPopupSettings CreatePopupSettings()
        {
            // The message has one line of bonuses and a total line, for example "base-score:500,
            // time-bonus:120, accuracy-bonus:50, hint-bonus:0, scene-bonus:100" and then "Total
            // Score: 770".
            var scenePoints = string.Format
            (
                "base-score:{0}, time-bonus:{1}, accuracy-bonus:{2}, hint-bonus:{3}, scene-bonus:{4}\nTotal Score: {5}",
                this.SceneScoring.GetBaseScore(),
                this.SceneScoring.GetTimeBonus(),
                this.SceneScoring.GetAccuracyBonus(),
                this.SceneScoring.GetHintBonus(),
                this.SceneScoring.GetSceneBonus(),
                this.SceneScoring.GetTotalScore()
            );

            // The two settings differ only in title and mood. A completed round gets "finishes"
            // with a happy mood, and a timeout gets "Time is out!" with an idle mood.
            return Session.FoundAllItems() ? new GenericPopupSettings()
            {
                TitleText = "Time Attack finishes!",
                MessageText = scenePoints,
                ButtonText = "OK",
                CharacterId = "mr_talbot",
                CharacterMood = "happy",
                EnabledButtons = GenericPopupButtons.Confirm,
                Color = GenericPopupButtonColor.Green,
                ButtonHighlight = true
            } : new GenericPopupSettings()
            {
                TitleText = "Time is out!",
                MessageText = scenePoints,
                ButtonText = "OK",
                CharacterId = "mr_talbot",
                CharacterMood = "idle",
                EnabledButtons = GenericPopupButtons.Confirm,
                Color = GenericPopupButtonColor.Green,
                ButtonHighlight = true
            };
        }
    }
}
