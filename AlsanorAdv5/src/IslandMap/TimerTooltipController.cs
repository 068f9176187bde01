/*
 * Extends the tooltip with a construction timer. UpdateState asks the state, using the injected
 * scheduler, whether construction is finished, then toggles the view between its finished and
 * running objects. It relies on the view and state passed in being the timer view and construction
 * state subtypes.
 */
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.IslandMap
{
    public class TimerTooltipController : IslandMapTooltipController
    {
        [Inject]
        public IScheduler Scheduler { private get; set; }
        
        [Inject]
        public LocalisationService LocalisationService { private get; set; }
        
        public TimerTooltipController(IslandMapTooltipView view, IslandMapTooltipState state, IslandMapOffset islandMapOffset) 
            : base(view, state, islandMapOffset)
        {
        }

        private ConstructionTooltipState State => state as ConstructionTooltipState;
        private IslandMapTimerTooltipView View => view as IslandMapTimerTooltipView;

        public void UpdateState()
        {
            if (State.IsConstructionFinished(Scheduler))
            {
                SetStateFinished();
            }
            else
            {
                SetStateInProgress();
            }
        }

        private void SetStateFinished()
        {
            View.TimerFinishedState.SetActive(true);
            View.TimerRunningState.SetActive(false);
            View.TimerPanel.SetActive(false);
        }

        private void SetStateInProgress()
        {
            View.TimerFinishedState.SetActive(false);
            View.TimerRunningState.SetActive(true);
            View.TimerPanel.SetActive(true);
            var remainingTime = State.FinishedAt - Scheduler.UtcNow;
            View.TimeLeftText.text = LocalisationService.GetShortLocalizedTimeSpan(remainingTime);
            // The fill is elapsed time over total duration, with a floor of 0.03. For example,
            // with a Duration of 120, 30 s left gives 1 - 30/120 = 0.75, and 119 s left gives 0.03
            // instead of about 0.008.
            View.ProgressImage.fillAmount = Mathf.Max(0.03f, 1 - (float)remainingTime.TotalSeconds / State.Duration);
        }
    }
}
