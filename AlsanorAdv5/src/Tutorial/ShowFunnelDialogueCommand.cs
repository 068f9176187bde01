/*
 * Shows the tutorial dialogue set when it has lines. It logs a breadcrumb, loads the lines into
 * the dialogue session, marks the starting funnel step and runs the base dialogue scene flow. When
 * DialogueReady is called, it hides the loading transition overlay.
 */
using System.Collections;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Dialogues;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Tutorial {
    public class ShowFunnelDialogueCommand : ShowDialogueSceneCommand
    {
        [Inject] public DialogueConfigService DialogueConfigService { private get; set; }
        [Inject] public IErrorAnalyticsService ErrorAnalyticsService { private get; set; }
        [Inject] public FunnelIslandTransitionController FunnelIslandTransitionController { private get; set; }

        public override IEnumerator Execute()
        {
            var lines = DialogueConfigService.GetAllDialogueLines(FunnelConstants.DialoguesSet);
            if (lines.Any()) 
            {
                AddBreadcrumb();
                DialogueSession.Setup(lines.ToList(), 1);
                SetupFunnelTracking();
                return base.Execute();
            }

            // With no lines there is no breadcrumb, no session setup and no dialogue; the empty
            // coroutine ends at once.
            return Coroutines.Coroutines.Empty();
        }

        void SetupFunnelTracking()
        {
            DialogueSession.SetStartingFunnelStep(FunnelConstants.DialogueWithChairsFunnelStep);
        }

        void AddBreadcrumb() 
        {
            ErrorAnalyticsService.AddBreadcrumb("start dialogue [funnel]");
        }

        protected override void DialogueReady()
        {
            FunnelIslandTransitionController.Hide();
        }
    }
}
