/*
 * Starts an adventure scene. It looks up the saved state for the configured scene id and starts
 * tracking with it. It may launch the tutorial, then adds a breadcrumb and sends round-start
 * tracking before the session itself starts with that state.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Tutorial;

namespace Alsanor.Adv5.Adventure
{
    public class StartSceneCommand : ICommand
    {
        [Inject]
        public IErrorAnalyticsService ErrorAnalyticsService { private get; set; }

        [Inject]
        public AdventureController AdventureController { private get; set; }

        [Inject]
        public TrackingSession TrackingSession { private get; set; }

        [Inject]
        public SceneStateService SceneStateService { private get; set; }

        [Inject]
        public AdventureSession AdventureSession { private get; set; }

        [Inject]
        public InjectionService InjectionService { private get; set; }

        public StartSceneCommand()
        {
        }

        public void Execute()
        {
            var scene = SceneStateService.GetScene(this.AdventureController.SceneConfig.SceneId);
            TrackingSession.Start(scene);
            TryStartAdventureTutorial(scene);

            this.ErrorAnalyticsService.AddBreadcrumb("start scene: " + this.AdventureController.SceneConfig.SceneId);
            AdventureSession.SendRoundStartTracking ();
            AdventureSession.Start(scene);
        }
        
        /// <summary>
        /// The tutorial starts only for scene id "001-06" while it is not mastered. Its Execute
        /// result is handed to StartAndCatch instead of being returned.
        /// </summary>
        void TryStartAdventureTutorial(SceneState scene)
        {
            if(!scene.IsMastered() && scene.Id == "001-06")
                this.InjectionService.Inject (new StartAdventureTutorialCommand ()).Execute ().StartAndCatch();
        }
    }
}
