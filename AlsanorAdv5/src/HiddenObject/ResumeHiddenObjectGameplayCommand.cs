/*
 * Resumes hidden-object play by resuming scoring, the hint button and the bonus bar in that order,
 * then showing the UI again. All four collaborators come in through property injection, so Execute
 * can run only after the injector has filled them.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.HiddenObject
{
    public class ResumeHiddenObjectGameplayCommand : ICommand
    {
        [Inject]
        public SceneScoring SceneScoring
        { get; set; }

        [Inject]
        public BonusBarViewController BonusBarViewController
        { get; set; }

        [Inject]
        public HintButtonViewController HintButtonViewController
        { get; set; }

        [Inject]
        public HiddenObjectUIController HiddenObjectUIController
        { get; set; }

        public void Execute()
        {
            SceneScoring.Resume();
            HintButtonViewController.Resume();
            BonusBarViewController.Resume();
            HiddenObjectUIController.DisplayUI(true);
        }
    }
}
