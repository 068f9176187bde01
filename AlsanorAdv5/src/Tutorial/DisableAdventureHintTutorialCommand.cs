/*
 * Ends the adventure hint tutorial: it stops the session's hint tutorial timer, starts hiding all
 * gestures and deactivates the gesture scene root.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Adventure;

namespace Alsanor.Adv5.Tutorial
{
    public class DisableAdventureHintTutorialCommand : ICommand
    {
        [Inject]
        public SceneGesturesController FunnelSceneGesturesController { private get; set; }

        [Inject]
        public AdventureSession AdventureSession { private get; set; }

        public void Execute()
        {
            AdventureSession.StopHintTutorialTimer();
            // The hide coroutine is started but not awaited, and the root is deactivated right
            // after.
            FunnelSceneGesturesController.HideAll(false).StartAndCatch();
            FunnelSceneGesturesController.SceneRoot.gameObject.SetActive(false);
        }
    }
}
