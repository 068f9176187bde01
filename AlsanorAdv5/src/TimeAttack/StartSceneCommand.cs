/*
 * This hides the tap-to-start overlay and starts scoring, so scoring time begins at this call.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.TimeAttack
{
    public class StartSceneCommand : ICommand
    {
        [Inject]
        public SceneScoring SceneScoring { private get; set; }
        [Inject]
        public TimeAttackTapToStartController TapToStartController { private get; set; }

        public void Execute()
        {
            TapToStartController.Hide();
            this.SceneScoring.Start();
        }
    }
}
