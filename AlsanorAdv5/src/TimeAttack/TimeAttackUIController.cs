/*
 * Scene controller for the time-attack HUD. Init wires each injected sub-controller to its view in
 * the root, with values from config and session, and hooks the pause button before running base
 * Init. It also clones text for collected items and returns the name bar position for an item. A
 * screen tap is mapped to canvas space for the missed-touch icon. Back and pause both run
 * PauseTimeAttackGameplayCommand, and Dispose releases the fullscreen button, timer and bonus bar
 * controllers.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.IslandUI;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Shared;

namespace Alsanor.Adv5.TimeAttack
{
    public class TimeAttackUIController :
        SceneController<TimeAttackUIController, TimeAttackUIRoot>,
        IBackButtonHandler, ISceneItemTextAnimationFactory
    {
        readonly int VisibilityTrigger = Animator.StringToHash("Visibility");

        FullscreenButtonViewController fullscreenButtonViewController;

        [Inject]
        public TimeAttackRoundTimerController RoundTimerController { private get; set; }
        [Inject]
        public TimeAttackHintController HintController { private get; set; }
        [Inject]
        public BonusBarViewController BonusBarViewController { private get; set; }
        [Inject]
        public ItemNameBarViewController ItemNameBarViewController { private get; set; }
        [Inject]
        public ProgressViewController ProgressViewController { private get; set; }
        [Inject]
        public TimeAttackSession Session { private get; set; }
        [Inject]
        public TimeAttackConfigService TimeAttackConfigService { private get; set; }

        /// <summary>
        /// All injected properties must be set by now; the sub-controllers are set up before
        /// base.Init, whose enumerator is returned as is.
        /// </summary>
        public override IEnumerator Init()
        {
            InitHintButtonViewController();
            InitTimer();
            InitFullscreenButtonViewController();
            InitBonusBarViewController();
            InitItemNameBarViewController();
            InitProgressViewController();

            AddListeners();

            return base.Init();
        }

        public override void Dispose()
        {
            // The fullscreen button controller is created in Init, not injected, so this
            // controller disposes it.
            fullscreenButtonViewController.SafeDispose();
            RoundTimerController.SafeDispose();
            BonusBarViewController.SafeDispose();
            base.Dispose();
        }

        public Transform CreateTextAnimation()
        {
            // Each call makes a fresh clone of the prototype; the caller receives it to animate.
            var textTransform = SceneRoot.CollectedItemTextPrototype.CloneInHierarchy(true, false);
            // Passing true keeps the clone's world position when it moves under the container.
            textTransform.SetParent(SceneRoot.CollectedItemTextContainer, true);
            return textTransform;
        }

        public Vector3 GetItemWorldPosition(SceneItem item)
        {
            // Gives Vector3.zero when the bar shows no slot for the item.
            return ItemNameBarViewController.GetItemGetItemWorldPosition(item);
        }

        public void ShowMissedTouchIcon(Vector2 clickPosition)
        {
            var uiPosition = ScreenToUIPosition(clickPosition);
            // Placing by anchoredPosition assumes the icon's anchor matches the canvas-local
            // origin that ScreenToUIPosition uses.
            SceneRoot.MissedTouch.anchoredPosition = uiPosition;
            SceneRoot.MissedTouchAnimator.SetTrigger(VisibilityTrigger);
        }

        public void OnBackButton()
        {
            OnPauseButton();
        }

        void InitHintButtonViewController()
        {
            HintController
                .Init(SceneRoot.HintButton, SceneRoot.Hint, TimeAttackConfigService.GeneralConfig().HintCooldown);
        }

        private void InitTimer()
        {
            var config = TimeAttackConfigService.GeneralConfig();
            // RoundDuration is read as seconds: 90 becomes a 1:30 TimeSpan.
            RoundTimerController.Init(SceneRoot.Timer, System.TimeSpan.FromSeconds(config.RoundDuration),
                config.UrgencyTigger);
        }

        private void InitFullscreenButtonViewController()
        {
            fullscreenButtonViewController = InjectionService.Inject(new FullscreenButtonViewController());
            fullscreenButtonViewController.Init(SceneRoot.FullscreenButtonView);
        }

        void InitBonusBarViewController()
        {
            BonusBarViewController.Init(SceneRoot.BonusBarView, Session.BonusConfig.BonusBarTiming);
        }

        void InitItemNameBarViewController()
        {
            ItemNameBarViewController.Init(SceneRoot.ItemNameBarView);
        }

        void InitProgressViewController()
        {
            // The progress total is the number of items in the session's difficulty config.
            ProgressViewController.Init(SceneRoot.Progress, Session.DifficultyConfig.Items.Length);
        }

        void AddListeners()
        {
            SceneRoot.PauseButton.onClick.AddListener(OnPauseButton);
        }

        void OnPauseButton()
        {
            InjectionService.Inject<PauseTimeAttackGameplayCommand>(new PauseTimeAttackGameplayCommand())
                .Execute();
        }

        /// <summary>
        /// Converts a screen point into the canvas RectTransform's local space, using the canvas
        /// world camera.
        /// </summary>
        Vector2 ScreenToUIPosition(Vector2 screenPosition)
        {
            Vector2 localPosition;
            var rectTransform = SceneRoot.Canvas.GetComponent<RectTransform>();
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(
                    rectTransform, screenPosition, SceneRoot.Canvas.worldCamera, out localPosition)
            )
                return localPosition;

            // If the conversion fails, the icon goes to the local origin.
            return Vector2.zero;
        }
    }
}
