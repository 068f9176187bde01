/*
 * Shows a landmark character's speech bubble with action buttons and keeps them in line with a
 * bark state. Init clears the view, wires button clicks to the actions given to the constructor,
 * sets localised texts and creates a UI character whose loading future is kept in
 * characterTransition. Display and SetState chain work onto that future, so character transitions
 * run only once it is done, and Display stores its chain back for later callers. Subclasses supply
 * bark text and react to state changes through two virtual members.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Shared;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Landmark {
    public class BarkController : IDisposable {
        /// <summary>
        /// Reduced form of a bark state, used to pick the character mood and the bark text; None
        /// means nothing to say.
        /// </summary>
        protected enum BarkType {
            Increment,
            WatchAd,
            ExtraShift,
            CoolDown,
            None
        }

        /// <summary>
        /// Shared by the bubble slide, its fade in and out, and the character's fade-in in Display.
        /// </summary>
        private const float SpeechBubbleTweenTime = 0.3f;

        protected readonly LandmarkBarkView view;

        private IsoItemState isoItem;

        private readonly Action onRenovateAction;
        private readonly Action onWatchAdAction;
        private readonly Action onSkipTimerAction;

        [Inject]
        public InjectionService InjectionService { get; set; }
        [Inject]
        public LocalisationService LocalisationService { get; set; }
        [Inject]
        public CharacterConfigService CharacterConfigService { private get; set; }
        [Inject]
        public IVideoAdsService VideoAdsService { private get; set; }

        private UICharacterController uiCharacterController;
        /// <summary>
        /// Future from the character's Init; Display and SetState wait on it before transitioning
        /// the character.
        /// </summary>
        private Future<bool> characterTransition;

        /// <summary>
        /// Moods passed to the character on Init; each string GetCharacterMood returns appears
        /// here.
        /// </summary>
        private readonly List<string> characterMoods = new List<string> {
            "happy",
            "idle",
            "tired",
            "ready"
        };

        public BarkController(LandmarkBarkView view, Action onRenovateAction,
            Action onWatchAdAction, Action onSkipTimerAction) {
            this.view = view;
            this.onRenovateAction = onRenovateAction;
            this.onWatchAdAction = onWatchAdAction;
            this.onSkipTimerAction = onSkipTimerAction;
        }

        /// <summary>
        /// Can run again: it disposes the earlier character and its future, empties the container
        /// and hides the view with a transparent bubble before rebuilding.
        /// </summary>
        public void Init() {
            characterTransition.SafeDispose();
            uiCharacterController.SafeDispose();
            uiCharacterController = null;

            view.gameObject.SetActive(false);
            view.CharacterContainer.transform.RemoveChildren();
            view.SpeechbubbleCanvasGroup.alpha = 0;

            AddListeners();
            InitLocalisation();
            InitCharacterController();
        }

        /// <summary>
        /// Removing before adding keeps a repeated Init from registering each handler twice. The
        /// skip button gets a handler only in the CI environment.
        /// </summary>
        private void AddListeners() {
            view.RenovationButton.onClick.RemoveListener(OnPressedRenovate);
            view.WatchAdButton.onClick.RemoveListener(OnPressedWatchAd);
            view.SkipTimerButton.onClick.RemoveListener(OnSkipTimer);
            view.RenovationButton.onClick.AddListener(OnPressedRenovate);
            view.WatchAdButton.onClick.AddListener(OnPressedWatchAd);
            if (AppEnvironment.GetCurrent() == AppEnvironment.CI) {
                view.SkipTimerButton.onClick.AddListener(OnSkipTimer);
            }
        }

        /// <summary>
        /// Clears every runtime handler on the three buttons, not only the ones this class added.
        /// </summary>
        private void RemoveAllListeners() {
            view.RenovationButton.onClick.RemoveAllListeners();
            view.WatchAdButton.onClick.RemoveAllListeners();
            view.SkipTimerButton.onClick.RemoveAllListeners();
        }

        private void OnPressedRenovate() {
            onRenovateAction.SafeInvoke();
        }

        private void OnPressedWatchAd() {
            onWatchAdAction.SafeInvoke();
        }

        private void OnSkipTimer() {
            onSkipTimerAction.SafeInvoke();
        }

        private void InitLocalisation() {
            // Name and colour both come from variation 1 of the landmark character.
            view.CharacterName.text = LocalisationService.GetCharacterName(LandmarkConstants.LandmarkCharacterId, 1);
            view.CharacterName.color =
                CharacterConfigService.GetConfigById(LandmarkConstants.LandmarkCharacterId, 1).ColorAsHex.ToColor();

            view.RenovationButton.text = LocalisationService.GetText("popup.landmark.increment_button");
            view.WatchAdButton.text = LocalisationService.GetText("popup.landmark.watch_ad_button");
        }

        public void Dispose() {
            RemoveAllListeners();

            uiCharacterController.SafeDispose();
            uiCharacterController = null;
            characterTransition.SafeDispose();
        }

        /// <summary>
        /// The bubble sorts two above the given order and the character one above, so the bubble
        /// draws over the character.
        /// </summary>
        public void UpdateSorting(int sortingOrder) {
            view.Speechbubble.sortingOrder = sortingOrder + 2;

            if (uiCharacterController != null) {
                uiCharacterController.UpdateSorting(sortingOrder + 1);
            }
        }

        /// <summary>
        /// Renovation and extra shift show the renovation button; video ads show timer, watch-ad
        /// and skip; cooling down shows timer and skip; any other state hides all. Ad support and
        /// the CI check further limit the watch-ad and skip buttons.
        /// </summary>
        public void SetState(BarkState state) {
            var barkType = GetBarkTypeByVideoAdState(state);
            switch (state) {
                case BarkState.RenovationAvailable:
                case BarkState.ExtraShift:
                    view.TimerButton.gameObject.SetActive(false);
                    view.RenovationButton.gameObject.SetActive(true);
                    UpdateWatchAdButton(false);
                    UpdateSkipButton(false);
                    view.RenovationButton.gameObject.AddButtonHighlight();
                    break;
                case BarkState.VideoAdsAvailable:
                    view.TimerButton.gameObject.SetActive(true);
                    view.RenovationButton.gameObject.SetActive(false);
                    UpdateWatchAdButton(true);
                    UpdateSkipButton(true);
                    break;
                case BarkState.CoolingDown:
                    view.TimerButton.gameObject.SetActive(true);
                    view.RenovationButton.gameObject.SetActive(false);
                    UpdateWatchAdButton(false);
                    UpdateSkipButton(true);
                    break;
                default:
                    view.TimerButton.gameObject.SetActive(false);
                    view.RenovationButton.gameObject.SetActive(false);
                    UpdateWatchAdButton(false);
                    UpdateSkipButton(false);
                    break;
            }

            // When the view is active in the hierarchy, the mood is refreshed after any pending
            // transition, and only if that finished with true. The text is updated either way.
            if (barkType != BarkType.None) {
                var isActive = view.gameObject.activeInHierarchy;
                if (isActive) {
                    var mood = GetCharacterMood(barkType);
                    Coroutines.Coroutines.ContinueWith(characterTransition.Await(), result => {
                        if (result) {
                            // Uses 0f and 0.2 seconds here, against 100f and SpeechBubbleTweenTime
                            // in Display.
                            uiCharacterController?.TransitionIn(0f, 0.2f, mood);
                        }
                    }).StartAndCatch();
                }

                view.BarkText.text = GetBarkText(barkType);
            }

            // The hook runs after buttons and text are set.
            OnStateChange(state);
        }

        protected virtual void OnStateChange(BarkState state) { }

        private void UpdateWatchAdButton(bool isActive) {
            // Without ad support the button stays hidden whatever the state asks.
            if (!VideoAdsService.IsSupported()) {
                view.WatchAdButton.gameObject.SetActive(false);
            } else {
                view.WatchAdButton.gameObject.SetActive(isActive);
                if (isActive) {
                    view.WatchAdButton.gameObject.AddButtonHighlight();
                }
            }
        }

        private void UpdateSkipButton(bool active) {
            // Outside CI the skip button is always hidden.
            var isActive = AppEnvironment.GetCurrent() == AppEnvironment.CI && active;
            view.SkipTimerButton.gameObject.SetActive(isActive);
        }

        /// <summary>
        /// Returns the chained future that Display just stored, so the caller waits for the
        /// character's fade-in.
        /// </summary>
        public IEnumerator DisplayAndAwait(BarkState state) {
            Display(state);
            return characterTransition.Await();
        }

        public void Display(BarkState state) {
            var barkType = GetBarkTypeByVideoAdState(state);
            var mood = GetCharacterMood(barkType);
            view.gameObject.SetActive(true);
            view.Speechbubble.gameObject.SetActive(true);
            StartSpeechbubbleTransition();
            // Chains on the previous future. If it ended with true and a character exists, this
            // runs TransitionIn and then yields true; otherwise it passes the earlier result
            // through. Storing the chain makes later awaits include this transition.
            characterTransition = Coroutines.Coroutines.Start(Coroutines.Coroutines.ContinueWith(characterTransition.Await(), result => {
                return result && uiCharacterController != null
                    ? Coroutines.Coroutines.ContinueWith(
                        uiCharacterController.TransitionIn(
                            100f,
                            SpeechBubbleTweenTime,
                            mood),
                        () => true)
                    : Coroutines.Coroutines.Yield(result);
            }));
        }

        /// <summary>
        /// Starts the character's exit and the bubble fade, then waits a fixed half second rather
        /// than on either animation.
        /// </summary>
        public IEnumerator Hide() {
            uiCharacterController.TransitionOut();
            view.SpeechbubbleCanvasGroup.DOFade(0, SpeechBubbleTweenTime);
            return Coroutines.Coroutines.Yield(AwaitConstants.WaitHalfSecond);
        }

        private void InitCharacterController() {
            // Init has just set the field to null, so every Init creates a new character.
            if (uiCharacterController == null) {
                uiCharacterController = InjectionService.Inject(new UICharacterController());
                characterTransition = uiCharacterController.Init(view.CharacterContainer.transform,
                    LandmarkConstants.LandmarkCharacterId,
                    characterMoods, characterVariation: 1, orthographicSize: 75f, LayerConstants.UI);
            }
        }

        private void StartSpeechbubbleTransition() {
            // The bubble starts 450 units below its rest position.
            view.Speechbubble.GetComponent<RectTransform>().anchoredPosition =
                new Vector2(0, -450f);

            // Join runs the slide and the fade in parallel, so the whole entrance lasts
            // SpeechBubbleTweenTime.
            var sequence = DOTween.Sequence();
            sequence.Join(view.Speechbubble.GetComponent<RectTransform>()
                .DOAnchorPos(Vector2.zero, SpeechBubbleTweenTime));
            sequence.Join(view.SpeechbubbleCanvasGroup.DOFade(1, SpeechBubbleTweenTime));
            sequence.Play();
        }

        /// <summary>
        /// The default shows empty text; subclasses can return text for each bark type.
        /// </summary>
        protected virtual string GetBarkText(BarkType barkType) => string.Empty;

        /// <summary>
        /// Maps each known bark state to a bark type; any other state gives None.
        /// </summary>
        private static BarkType GetBarkTypeByVideoAdState(BarkState barkState) {
            switch (barkState) {
                case BarkState.VideoAdsAvailable:
                    return BarkType.WatchAd;
                case BarkState.RenovationAvailable:
                    return BarkType.Increment;
                case BarkState.CoolingDown:
                    return BarkType.CoolDown;
                case BarkState.ExtraShift:
                    return BarkType.ExtraShift;
                default:
                    return BarkType.None;
            }
        }

        /// <summary>
        /// Unknown types fall back to "idle", the same mood as WatchAd.
        /// </summary>
        private string GetCharacterMood(BarkType barkState) {
            switch (barkState) {
                case BarkType.Increment:
                    return "ready";
                case BarkType.WatchAd:
                    return "idle";
                case BarkType.ExtraShift:
                    return "happy";
                case BarkType.CoolDown:
                    return "tired";
                default:
                    return "idle";
            }
        }

        public void UpdateTimeLeft(TimeSpan timeLeft) {
            // Only changes the timer button's label; SetState decides whether the button is
            // visible.
            view.TimerButton.text = LocalisationService.GetShortLocalizedTimeSpan(timeLeft);
        }
    }
}
