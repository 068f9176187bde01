/*
 * Sets up the adventure scene before play. The scene controller configures the scene, camera size
 * and blur, colliders and touches. The gesture controller then receives the scene camera, the
 * overlay camera and the event system service. Start commands run last, after all of this setup.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Adventure
{
    public class PrepareSceneCommand : ICommand
    {
        [Inject]
        public AdventureSceneGestureController AdventureSceneGestureController { get; set; }

        [Inject]
        public AdventureSceneController AdventureSceneController { get; set; }

        [Inject]
        public Core.SceneEffectOverlayController SceneEffectOverlayController { get; set; }

        [Inject]
        public Services.EventSystemService EventSystemService { get; set; }
        
        public PrepareSceneCommand()
        {
        }
        
        public void Execute()
        {
            AdventureSceneController.SetupAdventureScene();
            AdventureSceneController.SetCameraSizeAndInitBlur();
            AdventureSceneController.SetupCollider();
            AdventureSceneController.InitTouches();

            // The overlay controller's camera is passed as the only entry of a new list, separate
            // from the scene camera given as the first argument.
            AdventureSceneGestureController.Init(
                AdventureSceneController.SceneRoot.Camera,
                new System.Collections.Generic.List<UnityEngine.Camera>
                {
                    this.SceneEffectOverlayController.SceneRoot.Camera
                },
                EventSystemService);
            AdventureSceneController.ExecuteStartCommands();
        }
    }
}
