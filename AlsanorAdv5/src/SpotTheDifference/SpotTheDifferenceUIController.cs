/*
 * Sets up the spot-the-difference HUD in Init by handing scene-root widgets to the injected hint,
 * timer and progress controllers, creating its own fullscreen button controller and wiring the
 * pause button. The pause button and the back button both end in the same pause command, built
 * through the injection service. The timer label and progress bar change only when other code
 * calls the update methods. Progress is tracked in a shown-count field, so repeated calls with the
 * same count add nothing. Missed touches are mapped from screen to canvas-local coordinates before
 * an animated icon is placed there.
 */
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.IslandUI;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Shared;

namespace Alsanor.Adv5.SpotTheDifference
{
    /// <summary>
    /// Drives the HUD (hint, timer, progress, pause, fullscreen) and treats back as pause.
    /// </summary>
    public class SpotTheDifferenceUIController : SceneController<SpotTheDifferenceUIController, SpotTheDifferenceUIRoot>, ISceneItemTextAnimationFactory, IBackButtonHandler
    {
        [Inject]
        public SpotTheDifferenceSession Session { get; set; }

        [Inject]
        public SpotTheDifferenceHintController HintController { private get; set; }

        [Inject]
        public ProgressViewController ProgressViewController { private get; set; }

        [Inject]
        public SpotTheDifferenceRoundTimerController RoundTimerController { private get; set; }

        /// <summary>
        /// Created in Init rather than injected, so this class owns it and releases it in Dispose
        /// before base disposal.
        /// </summary>
        private FullscreenButtonViewController fullscreenButtonViewController;

        public override System.Collections.IEnumerator Init()
        {
            InitHintButtonViewController();
            
            InitTimer();
            
            InitProgressViewController();
            
            InitFullscreenButtonViewController();

            AddListeners();
            
            return base.Init();
        }

        public override void Dispose()
        {
            fullscreenButtonViewController.SafeDispose();
            base.Dispose();
        }

        public Transform CreateTextAnimation()
        {
            var textAnimation = SceneRoot.CollectedItemTextPrototype.CloneInHierarchy(true);
            textAnimation.SetParent(SceneRoot.CollectedItemTextContainer);
            return textAnimation;
        }

        /// <summary>
        /// Always returns the origin.
        /// </summary>
        public Vector3 GetItemWorldPosition(SceneItem item)
        {
            return Vector3.zero;
        }

        private void InitHintButtonViewController()
        {
            HintController.Init(SceneRoot.HintButton, SceneRoot.Hint, SpotTheDifferenceConstants.HintCooldown);
        }

        private void InitTimer()
        {
            RoundTimerController.Init(
                SceneRoot.Timer,
                SpotTheDifferenceConstants.RoundDuration,
                SpotTheDifferenceConstants.UrgencyTime
                );
        }
        
        private void InitProgressViewController()
        {
            // The bar is sized from the session tier's difference count, so Session must be
            // injected before Init runs.
            ProgressViewController.Init(SceneRoot.Progress, Session.TierConfig.DifferencesCount);
        }

        private void InitFullscreenButtonViewController()
        {
            fullscreenButtonViewController = InjectionService.Inject<FullscreenButtonViewController>(new FullscreenButtonViewController());
            fullscreenButtonViewController.Init(SceneRoot.FullscreenButtonView);
        }

        private void AddListeners()
        {
            SceneRoot.PauseButton.onClick.AddListener(OnPauseButton);
        }

        private void OnPauseButton()
        {
            // A new command object is built and injected on every press, so no command state
            // carries over between pauses.
            InjectionService.Inject<PauseSpotTheDifferenceGameplayCommand>(new PauseSpotTheDifferenceGameplayCommand()).Execute();
        }

        /// <summary>
        /// Falls back to the canvas origin when the point cannot be mapped.
        /// </summary>
        private Vector2 ScreenToUIPosition(Vector2 screenPosition)
        {
            var normalisedPosition = new Vector2();
            var canvasRectTransform = SceneRoot.Canvas.GetComponent<RectTransform>();
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(
                canvasRectTransform, screenPosition, SceneRoot.Canvas.worldCamera, out normalisedPosition))
            {
                return normalisedPosition;
            }
            else
            {
                // The icon then appears at the canvas origin rather than at the tap.
                return Vector2.zero;
            }
        }

        /// <summary>
        /// Fills one progress bar for each difference found since the last update.
        /// </summary>
        public void UpdateDifferenceCounter(int differencesFound, int differencesCount)
        {
            // Example: with 2 shown, 4 found and 5 in total, the loop calls CollectItem for 2 and
            // 3 and stops at 4. A later call with 4 adds nothing. Found values above the total are
            // capped, and a lower found value never empties bars.
            for (; differencesShown < Mathf.Min(differencesFound, differencesCount); differencesShown++)
            {
                ProgressViewController.CollectItem();
            }
        }

        public void UpdateTimeRemaining(System.TimeSpan timeRemaining)
        {
            // Ceiling rounds partial seconds up, and negatives clamp to zero. For example, 125.3 s
            // becomes 126 and shows "2:06", 0.4 s shows "0:01", and -1 s shows "0:00".
            var seconds = Mathf.Max(0, (int)System.Math.Ceiling(timeRemaining.TotalSeconds));
            SceneRoot.Timer.TimerLabel.text = string.Format("{0}:{1:00}", seconds / 60, seconds % 60);
        }

        /// <summary>
        /// Number of progress bars already filled. It starts at zero for each instance and only
        /// rises.
        /// </summary>
        private int differencesShown;

        public void ShowMissedTouchIcon(Vector2 clickPosition)
        {
            var normalisedPosition = ScreenToUIPosition(clickPosition);
            SceneRoot.MissedTouch.anchoredPosition = normalisedPosition;
            // Setting the trigger replays the visibility animation at the new position on every
            // missed tap.
            SceneRoot.MissedTouchAnimator.SetTrigger(VisibilityTrigger);
        }

        /// <summary>
        /// The hash is computed once per instance instead of on every trigger.
        /// </summary>
        private readonly int VisibilityTrigger = Animator.StringToHash("Visibility");

        public void OnBackButton()
        {
            OnPauseButton();
        }
    }
}
