/*
 * Advances the funnel captions: it reports a tracking step for the current caption, asks the
 * captions controller for the next line, and hands that line to the dialogue UI. When the
 * controller returns null, no line is displayed.
 */
namespace Alsanor.Adv5.Tutorial
{
    using Alsanor.Adv5.Core;
    using Alsanor.Adv5.Dialogues;
    using Alsanor.Adv5.Services;
    
    public class ShowNextCaptionOrFinishCommand : ICommand
    {
        /// <inheritdoc cref="ICommand"/>
        public void Execute()
        {
            // Tracking runs before DisplayNextOrComplete, so it reads the caption index as it
            // stood before this call.
            TrackFunnel(FunnelCaptionsController.CurrentCaptionIndex);
            DialogueLineConfig nextLine = FunnelCaptionsController.DisplayNextOrComplete();

            // A null line is the finished case.
            if (nextLine != null)
            {
                DialogueUIController.DisplayLine(nextLine);
            }
        }

        private void TrackFunnel(int index)
        {
            // Looks up the step for this caption index with JuneIntroDialog_1 as the base step.
            FunnelTrackingStep step = FunnelTrackingStepExtensions.GetStepByIndex(FunnelTrackingStep.JuneIntroDialog_1, index);
            TrackingService.TrackFunnel(step, false);
        }

        [Inject]
        public FunnelCaptionsController FunnelCaptionsController { get; set; }
        
        [Inject]
        public DialogueUIController DialogueUIController { get; set; }
        
        [Inject]
        public ITrackingService TrackingService { private get; set; }
    }
}
