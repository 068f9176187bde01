/*
 * Opens the spot-the-difference start screen by loading its scene additively, so the current scene
 * stays loaded under it.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.SpotTheDifference
{
    public class OpenSpotTheDifferenceFromIslandCommand : ICommand
    {
        [Inject]
        public SceneLoader SceneLoader { private get; set; }

        public void Execute()
        {
            SceneLoader.Load<StartSpotTheDifferenceController>(typeof(StartSpotTheDifferenceRoot),
                    sceneMode: UnityEngine.SceneManagement.LoadSceneMode.Additive)
                .StartAndCatch();
        }
    }
}
