/*
 * Drives one volume card in the volume browser. Init wires the open buttons, fills the texts and
 * sets up the book cover. It also picks the card's locked, unlocked or mastered state for the
 * animator, and starts downloading the last active chapter's overview title. Opening calls back to
 * the owner with this controller and the last active scene. Hide removes the listeners, then plays
 * an animated exit for the active volume or a short fade for the others. PlayVolumeUnlock animates
 * a locked card into the unlocked state, and Dispose drops the callback and the pending download.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using NLog;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Journal;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

// ReSharper disable InconsistentNaming

namespace Alsanor.Adv5.SceneBrowser
{
    public class VolumeController : IDisposable
    {
        private readonly NLog.Log Log = NLog.Log.Logger<VolumeController>();

        [Inject]
        public LocalisationService LocalisationService { private get; set; }

        [Inject]
        public Core.InjectionService InjectionService { private get; set; }

        [Inject]
        public SceneStateService SceneStateService { private get; set; }

        [Inject]
        public SceneConfigService SceneConfigService { private get; set; }

        [Inject]
        public VolumeBrowserController VolumeBrowserController { private get; set; }

        [Inject]
        public VolumeConfigService VolumeConfigService { private get; set; }

        [Inject]
        public CacheStateService CacheStateService { private get; set; }

        public VolumeView View => view;

        /// <summary>
        /// Handle of the chapter-title download started in Init; Dispose releases it.
        /// </summary>
        private Future loadingFuture;

        /// <summary>
        /// Indices into StarProgress whose entries receive the coming-soon and locked texts.
        /// </summary>
        private const int ComingSoonIndex = 2;
        private const int LockedIndex = 3;
        private readonly int volume;
        private readonly VolumeView view;
        private readonly SceneConfig lastActiveScene;
        private Action<VolumeController, SceneConfig> openVolumeAction;
        private BookCoverController bookCoverController;
        private VolumeState state;

        /// <summary>
        /// The animator name hashes are computed once per controller instead of on each call.
        /// </summary>
        private readonly int hideVolumeTrigger = Animator.StringToHash("Hide");
        private readonly int displayVolumeTrigger = Animator.StringToHash("Display");
        private readonly int volumeStateParameter = Animator.StringToHash("VolumeState");

        public VolumeController(VolumeView view, int volume, SceneConfig lastActiveScene,
            Action<VolumeController, SceneConfig> OpenVolumeAction)
        {
            this.view = view;
            this.volume = volume;
            this.lastActiveScene = lastActiveScene;
            openVolumeAction = OpenVolumeAction;
        }

        public void Init()
        {
            InitListeners();
            InitText();
            InitBookCover();
            ApplyVolumeColor();

            SetInitialViewState();

            // The download's cancellation token is built from the browser's scene root object.
            loadingFuture = DownloadAndInitChapterTitle().StartAndCatch(
                new GameObjectCancelationToken(VolumeBrowserController.SceneRoot.gameObject));
        }

        private void SetInitialViewState()
        {
            SceneState sceneState = SceneStateService.GetLatestSceneInVolume(volume);
            int totalStarsForVolume = SceneStateService.GetTotalStarsForVolume(volume);
            int starsNeeded = StarsNeededToMasterVolume();
            // A volume with no scene state is locked. It is mastered only when its stars equal the
            // maximum exactly, for example 60 of 60 for twelve scenes. Any other count leaves it
            // unlocked.
            if (sceneState == null)
            {
                state = VolumeState.Locked;
            }
            else if (totalStarsForVolume == starsNeeded)
            {
                state = VolumeState.Mastered;
            }
            else
            {
                state = VolumeState.Unlocked;
            }

            // The animator receives the enum's integer value, so Locked is 0, Unlocked 2 and
            // Mastered 4.
            view.Animator.SetInteger(volumeStateParameter, (int)state);
        }

        private void InitBookCover()
        {
            bookCoverController = InjectionService.Inject(new BookCoverController(view.BookCoverView, view.PileOfBooks));

            bookCoverController.Init(volume);
        }

        private void ApplyVolumeColor()
        {
            bookCoverController.Init();
        }

        public void DisplaySelected()
        {
            view.RootCanvasGroup.alpha = 1f;
            view.Animator.SetTrigger(displayVolumeTrigger);
        }

        public void Display()
        {
            view.RootCanvasGroup.alpha = 0f;
            view.RootCanvasGroup.DOFade(1f, 0.2f).SetDelay(0.5f);
        }

        public IEnumerator Hide()
        {
            // Listeners are removed first, so the card cannot be opened again while it hides.
            RemoveListeners();

            // Only the active volume plays the VolumeOut animation, fading out after a 0.9 s delay
            // and then waiting three quarters of a second more. Other volumes fade over 0.2 s.
            if (IsActiveVolume())
            {
                view.Animator.SetTrigger(hideVolumeTrigger);
                view.RootCanvasGroup.DOFade(0.0f, 0.1f).SetDelay(0.9f);
                return Coroutines.Coroutines.ContinueWith(view.Animator.WaitForStateComplete("VolumeOut"),
                    () => AwaitConstants.WaitThreeQuarterSecond);
            }

            return view.RootCanvasGroup.DOFade(0f, 0.2f).Await();
        }

        private IEnumerator DownloadAndInitChapterTitle()
        {
            var lastActiveChapterId = lastActiveScene.ChapterId;

            // The spinner shows until the locales arrive, and the title stays empty until then
            // because InitText cleared it.
            view.Spinner.SetActive(true);

            return Coroutines.Coroutines.ContinueWith(InjectionService.Inject(new DownloadChapterOverviewLocalesCommand(lastActiveChapterId)).Execute(),
                () =>
            {
                view.ChapterTitle.text = LocalisationService.GetChapterOverviewTitle(lastActiveChapterId);
                view.Spinner.SetActive(false);
            });
        }

        private void InitText()
        {
            view.VolumeNumber.SetText(LocalisationService.GetText("volumebrowser.volume.title",
                "volume", volume.ToString()));

            var starsNeeded = StarsNeededToMasterVolume();

            view.StarProgress.SetText(LocalisationService.GetText("volumebrowser.volume.progress",
                "icon", TextMeshProConstants.Stars.ToFormattedString(string.Empty),
                "stars", SceneStateService.GetTotalStarsForVolume(volume),
                "stars_needed", starsNeeded));

            view.StarProgress[ComingSoonIndex].text = LocalisationService.GetText("volumebrowser.volume.comingsoon");
            // The locked text names the previous volume, so volume 3 shows 2.
            view.StarProgress[LockedIndex].text = LocalisationService.GetText("volumebrowser.volume.locked",
                "volume", volume - 1);

            view.LastPlayed.text = LocalisationService.GetText("volumebrowser.volume.chapter");

            // The chapter number shown counts within the volume, not across all chapters.
            view.ChapterNumber.text = LocalisationService.GetText("volumebrowser.volume.chapter_number",
                "chapter", lastActiveScene.ChapterNumber.TotalChapterNumberToVolumeRelative());

            view.ChapterTitle.text = string.Empty;

            view.OpenButtonText.text = LocalisationService.GetText("volumebrowser.volume.open");
            view.LockedButtonText.text = LocalisationService.GetText("volumebrowser.volume.comingsoon");
        }

        private int StarsNeededToMasterVolume()
        {
            // Each hidden object scene in the volume is worth five stars, so ten such scenes need
            // 50, and a volume with none needs 0.
            return SceneConfigService.Configs
                .Where(config => config.IsHiddenObjectScene && config.GetVolume() == volume)
                .ToList()
                .Count * 5;
        }

        private void InitListeners()
        {
            view.OpenButton.onClick.AddListener(OnOpenVolume);
            view.OpenButtonCover.onClick.AddListener(OnOpenVolume);
        }

        private void RemoveListeners()
        {
            view.OpenButton.onClick.RemoveAllListeners();
            view.OpenButtonCover.onClick.RemoveAllListeners();
        }

        private void OnOpenVolume()
        {
            openVolumeAction.Invoke(this, lastActiveScene);
        }

        private bool IsActiveVolume()
        {
            return SceneStateService.GetActiveVolume() == volume;
        }

        /// <summary>
        /// Releases the owner callback and disposes the title download handle.
        /// </summary>
        public void Dispose()
        {
            openVolumeAction = null;
            loadingFuture.SafeDispose();
        }

        public Transform GetViewTransform()
        {
            return view.transform;
        }

        public IEnumerator PlayVolumeUnlock()
        {
            // Only a locked card can play the unlock; any other state logs a warning and returns
            // an empty coroutine.
            if (state != VolumeState.Locked)
            {
                Log.Warn("VolumeController {0} tried to play unlock animation but is in State '{1}'", volume, state.ToString());
                return Coroutines.Coroutines.Empty();
            }

            state = VolumeState.Unlocked;
            // The animator is given value 1, and the coroutine ends once the VolumeUnlocked
            // animator state becomes active.
            view.Animator.SetInteger(volumeStateParameter, 1);
            return view.Animator.WaitForStateBecomeActive("VolumeUnlocked", 1);
        }

        /// <summary>
        /// These integer values are what the animator's VolumeState parameter receives.
        /// </summary>
        internal enum VolumeState
        {
            Locked = 0,
            LockedToUnlocked = 1,
            Unlocked = 2,
            UnlockedToMasterd = 3,
            Mastered = 4
        }
    }
}
