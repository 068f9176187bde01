/*
 * Starts a round by hiding the tap-to-start prompt and starting scene scoring.
 * TapToStartSceneCommand only lets that prompt accept touches.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.SpotTheDifference
{
    public class StartSceneCommand : ICommand
    {
        [Inject]
        public SceneScoring SceneScoring { private  get; set; }
        [Inject]
        public SpotTheDifferenceTapToStartController TapToStartController { private get; set; }
        public void Execute()
        {
            TapToStartController.Hide();
            SceneScoring.Start();
        }
    }
}
