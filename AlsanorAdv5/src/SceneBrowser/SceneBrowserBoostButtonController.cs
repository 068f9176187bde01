using System;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.SceneBrowser
{
    /// <summary>
    /// A boost button of the scene browser (star boost, energy discount). The button shows only
    /// while its feature is active; a tap activates the boost. While a boost runs the icon fills
    /// with the time left of its duration and the button refreshes itself when the boost ends;
    /// when the boost can't be used the icon is greyed and the effect stopped.
    /// </summary>
    public abstract class SceneBrowserBoostButtonController : IDisposable
    {
        private const float InactiveDesaturation = 0.9f;

        protected readonly SceneBrowserBoostButtonView view;
        private IDisposable runningTimer;

        [Inject] public IGameStateService GameStateService { protected get; set; }
        [Inject] public IScheduler Scheduler { protected get; set; }

        /// <summary>
        /// Called once the player has activated the boost.
        /// </summary>
        public Action FeatureActivatedAction { get; set; }

        protected SceneBrowserBoostButtonController(SceneBrowserBoostButtonView view)
        {
            this.view = view;
        }

        public virtual void Init()
        {
            view.Button.onClick.AddListener(OnButton);
            RefreshState();
        }

        public abstract bool FeatureIsActive();

        public abstract bool IsRunning();

        public abstract void SkipFeatureForDebug();

        protected abstract void ActivateFeature();

        protected abstract DateTime FinishedAt();

        /// <summary>
        /// The boost's full duration in seconds.
        /// </summary>
        protected abstract float Duration();

        /// <summary>
        /// Whether the boost can be activated now (it is not running).
        /// </summary>
        protected virtual bool ButtonActiveConditions()
        {
            return true;
        }

        /// <summary>
        /// Shows or hides the button by its feature and sets its state; while the boost runs, a
        /// timer ticks every second until it ends.
        /// </summary>
        public void RefreshState()
        {
            StopTimer();
            var active = FeatureIsActive();
            view.gameObject.SetActive(active);
            if (!active)
            {
                return;
            }

            RefreshButtonState();
            OnRefreshState();
            if (IsRunning())
            {
                runningTimer = Scheduler.ScheduleSecond("SceneBrowserBoostButton", OnTimerTick);
            }
        }

        protected virtual void RefreshButtonState()
        {
            var running = IsRunning();
            var usable = running || ButtonActiveConditions();
            view.Button.interactable = !running && usable;
            view.Icon.desaturation = usable ? 0f : InactiveDesaturation;
            view.Icon.fillAmount = running ? RemainingFraction() : 1f;
            if (usable)
            {
                view.ActiveButtonEffect.Play();
            }
            else
            {
                view.ActiveButtonEffect.Stop();
            }
        }

        protected virtual void OnRefreshState()
        {
        }

        private float RemainingFraction()
        {
            var duration = Duration();
            if (duration <= 0f)
            {
                return 0f;
            }

            var remaining = (float)(FinishedAt() - Scheduler.UtcNow).TotalSeconds;
            return Math.Max(0f, Math.Min(1f, remaining / duration));
        }

        private void OnTimerTick()
        {
            if (IsRunning())
            {
                view.Icon.fillAmount = RemainingFraction();
                return;
            }

            RefreshState();
        }

        private void OnButton()
        {
            // The button takes taps only while interactable (a subclass may keep it tappable).
            if (!IsRunning())
            {
                ActivateFeature();
            }
        }

        private void StopTimer()
        {
            if (runningTimer != null)
            {
                runningTimer.Dispose();
                runningTimer = null;
            }
        }

        public virtual void Dispose()
        {
            StopTimer();
            view.Button.onClick.RemoveListener(OnButton);
        }
    }
}
