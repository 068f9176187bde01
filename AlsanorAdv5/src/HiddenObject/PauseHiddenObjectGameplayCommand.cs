/*
 * Pauses a running hidden-object round by pausing the hint button, bonus bar and scoring, hiding
 * the gameplay UI and displaying the pause screen. It does nothing once the session has finished
 * the scene.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.HiddenObject
{
    public class PauseHiddenObjectGameplayCommand : ICommand
    {
        [Inject]
        public SceneScoring SceneScoring { get; set; }

        [Inject]
        public BonusBarViewController BonusBarViewController { get; set; }

        [Inject]
        public HiddenObjectUIController HiddenObjectUIController { get; set; }

        [Inject]
        public HintButtonViewController HintButtonViewController { get; set; }

        [Inject]
        public SceneLoader SceneLoader { get; set; }

        [Inject]
        public HiddenObjectSession Session { get; set; }

        [Inject]
        public HiddenObjectPauseController HiddenObjectPauseController { private get; set; }

        public void Execute()
        {
            // Returning early keeps a finished round from being paused or having its UI hidden.
            if (Session.FinishedScene)
                return;

            HintButtonViewController.Pause();
            BonusBarViewController.Pause();
            SceneScoring.Pause();
            HiddenObjectUIController.HideUI(true);
            HiddenObjectPauseController.Display();
        }
    }
}
