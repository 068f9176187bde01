/*
 * Handles the tap-to-start moment of a hidden-object scene: the tap-to-start controller is told to
 * accept touches, and for players still in the guided funnel the first hidden-object scene start
 * is tracked as a funnel step.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.HiddenObject
{
    public class TapToStartSceneCommand : ICommand
    {
        [Inject]
        public ITrackingService TrackingService
        { private get; set; }

        [Inject]
        public HiddenObjectTapToStartController TapToStartController
        { get; set; }

        [Inject]
        public TutorialStateService TutorialStateService
        { get; set; }

        public void Execute()
        {
            TapToStartController.AcceptTouches();
            TrackFunnel();
        }

        private void TrackFunnel()
        {
            if (TutorialStateService.IsInGuidedFunnel())
            {
                TrackingService.TrackFunnel(FunnelTrackingStep.FirstHoSceneStart, false);
            }
        }
    }
}
