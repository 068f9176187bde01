/*
 * Shows a teaser page for the next volume inside the scene browser, sliding it in and out
 * horizontally. Init must run before Display, because Init creates the book cover controller that
 * Display initialises. Display reads the active volume and next chapter, fills the texts and
 * animates in. If the volume's last chapter is mastered, it also starts a once-per-second
 * countdown that keeps the unlock text current. That countdown calls onVolumeReleased once the
 * next chapter's release date has passed. Hide and Dispose stop the running animation and the
 * countdown.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.SceneBrowser
{
    public class VolumeTeaserController : IDisposable, ISceneBrowserContent
    {
        public VolumeTeaserController(VolumeTeaserView view, Action onVolumeReleasedAction)
        {
            this.view = view;
            onVolumeReleased = onVolumeReleasedAction;
        }

        [Inject] public LocalisationService LocalisationService { protected get; set; }
        [Inject] public FeatureSwitchesConfigService FeatureSwitchesConfigService { protected get; set; }

        [Inject] public SceneStateService SceneStateService { private get; set; }
        [Inject] public ChapterConfigService ChapterConfigService { private get; set; }
        [Inject] public VolumeConfigService VolumeConfigService { private get; set; }
        [Inject] public InjectionService InjectionService { private get; set; }
        [Inject] public IScheduler Scheduler { private get; set; }

        public bool HasBoostButtonsVisible => false;

        public bool HasVolumeButtonsVisible => false;

        public bool HasChapterNavigationVisible => true;

        const float TransitionDuration = 0.5f;
        /// <summary>
        /// The off-screen X offset is multiplied by the transition direction cast to int. A
        /// direction of 1 starts the slide at 2000 and one of -1 at -2000.
        /// </summary>
        const int TransitionStartPositionX = 2000;

        readonly VolumeTeaserView view;

        BookCoverController bookCoverController;
        /// <summary>
        /// Holds the current slide animation; it is disposed before a new one starts, so two tweens
        /// never drive the container at once.
        /// </summary>
        Future transitionFuture;
        /// <summary>
        /// Holds the per-second countdown subscription; it is null until InitTexts finds the
        /// volume's last chapter mastered.
        /// </summary>
        IDisposable scheduledAction;
        int currentVolume;
        int nextChapter;
        readonly Action onVolumeReleased;

        public void Init()
        {
            ResetPosition();

            view.gameObject.SetActive(false);

            bookCoverController = InjectionService.Inject(new BookCoverController(view.BookCoverView, view.PileOfBooks));
        }

        public void SetBackgroundPosition(SceneBrowserBackgroundController sceneBrowserBackgroundController)
        {
            sceneBrowserBackgroundController.SetPosition(0, 1);
        }

        public void Dispose()
        {
            transitionFuture.SafeDispose();
            scheduledAction.SafeDispose();
        }

        public IEnumerator Display(SceneBrowserTransition direction)
        {
            currentVolume = SceneStateService.GetActiveVolume();
            // The teaser targets the chapter after the latest one, for example chapter 13 when the
            // latest is 12.
            nextChapter = SceneStateService.GetLatestChapterNumber() + 1;

            // The volume is passed plus one, as in the book title text, so active volume 2 is
            // shown as 3.
            bookCoverController.Init(currentVolume + 1);

            ResetPosition();
            InitTexts();

            view.gameObject.SetActive(true);
            transitionFuture.SafeDispose();
            // From() makes the tween start at the offset and end at the position ResetPosition
            // set, so the page slides into place.
            transitionFuture = view.AnimationContainer.DOAnchorPosX(TransitionStartPositionX * (int)direction, TransitionDuration).From().Await().StartAndCatch();

            return Coroutines.Coroutines.Yield(transitionFuture);
        }

        public IEnumerator Hide(SceneBrowserTransition direction)
        {
            scheduledAction.SafeDispose();
            transitionFuture.SafeDispose();
            // The page slides out to the side opposite its entry offset and is deactivated only
            // after the tween completes.
            transitionFuture = view.AnimationContainer.DOAnchorPosX(TransitionStartPositionX * (int)direction * -1, TransitionDuration).Await()
                    .ContinueWith(() =>
                    {
                        view.gameObject.SetActive(false);
                        return;
                    }).StartAndCatch();

            return Coroutines.Coroutines.Yield(transitionFuture);
        }

        public void AfterNewContentDisplayed()
        {
        }

        void InitTexts()
        {
            VolumeConfig volumeConfig = VolumeConfigService.GetVolumeConfig(currentVolume);

            view.HeadlineText.text = LocalisationService.GetText("volumebrowser.preview.title");
            view.VolumeSummaryText.text = LocalisationService.GetText("volumebrowser.preview.storybeat");
            view.BookTitleText.text = LocalisationService.GetText("volumebrowser.volume.title", "volume", currentVolume + 1);

            // Once the volume's last chapter is mastered, the countdown replaces the requirement
            // text; otherwise the text names that chapter as the requirement.
            if (SceneStateService.HasMasteredAdventureScene(volumeConfig.ChapterRange.Max))
            {
                ScheduleTimerToUnlock();
            }
            else
            {
                view.UnlockText.text = LocalisationService.GetText("volumebrowser.preview.requirement", "chapter", volumeConfig.ChapterRange.Max);
            }
        }

        void ResetPosition()
        {
            view.AnimationContainer.anchoredPosition = UnityEngine.Vector2.zero;
        }

        void ScheduleTimerToUnlock()
        {
            scheduledAction.SafeDispose();
            // Disposing first keeps repeated Display calls from stacking timers. The schedule is
            // keyed by this type's name.
            scheduledAction = Scheduler.ScheduleSecond(GetType().ToString(), OnScheduledAction);
            // Runs once immediately so the countdown text is set before the first scheduled tick.
            OnScheduledAction();
        }

        void OnScheduledAction()
        {
            TimeSpan timeLeft = ChapterConfigService.GetTimeLeftTillRelease(nextChapter).Value;

            DateTime nextVolumeReleaseDate = ChapterConfigService.GetReleaseDate(nextChapter);
            // At or past the release date, listeners are told the volume is out and the timer
            // stops. The text below is still written for this tick.
            if (nextVolumeReleaseDate <= Scheduler.UtcNow)
            {
                onVolumeReleased.SafeInvoke();
                scheduledAction.SafeDispose();
            }

            string unlockText = LocalisationService.GetText("volumebrowser.volume.next_adv");
            // Puts the label and the short time span on two lines.
            string formattedText = string.Format("{0}\n{1}", unlockText, LocalisationService.GetShortLocalizedTimeSpan(timeLeft));
            view.UnlockText.text = formattedText;
        }
    } 
}
