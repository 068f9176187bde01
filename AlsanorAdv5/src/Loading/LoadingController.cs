/*
 * Runs the loading screen. It shows either a main screen with a progress bar faded in through a
 * CanvasGroup, or a basic screen that fades a background colour. It can also show a spinner and an
 * additively loaded friend-visit loading scene. Progress comes from callbacks registered per
 * LoadingID: UpdateProgress combines them repeatedly and tweens the shared loadingProgress field.
 * That value goes to the friend loading controller when it is active, and to the bar and percent
 * text otherwise. Hide clears the callbacks and fills the bar before fading out. HideTemporary
 * sets paused, so the next display keeps the current progress instead of resetting it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Loading
{
    public class LoadingController : SceneController<LoadingController, LoadingRoot>, Services.IBackButtonHandler
    {
        /// <summary>
        /// Progress starts at 0.05, and the registered callbacks share the remaining 0.95.
        /// </summary>
        private const float initialLoadingProgress = 0.05f;
        /// <summary>
        /// Once progress reaches this value, UpdateProgress stops and FillUpProgressBar skips its
        /// final tween.
        /// </summary>
        private const float doneLoadingValue = 0.98f;

        private const float loadingTransition = 0.2f;
        private const float loadingBasicTransition = 0.2f;

        /// <summary>
        /// Entries are keyed by caller, so registering again replaces an entry instead of counting
        /// it twice. Hide clears them all.
        /// </summary>
        private readonly Dictionary<LoadingID, Func<float>> progressCallbacks = new Dictionary<LoadingID, Func<float>>();

        private readonly Color loadingActiveColor = Color.black;
        private readonly Color loadingInactiveColor = new Color(0, 0, 0, 0);

        /// <summary>
        /// Runs UpdateProgress. InitLoadingProgress restarts it, and Hide and HideTemporary dispose
        /// it.
        /// </summary>
        private Coroutines.Future updateLoadingFuture;
        /// <summary>
        /// The current progress tween. It is killed before each new tween, so only one tween writes
        /// loadingProgress at a time.
        /// </summary>
        private Tween animatedProgress;

        private float loadingProgress;

        /// <summary>
        /// Set by HideTemporary. The next InitLoadingProgress consumes it and skips the reset, so
        /// progress continues where it stopped.
        /// </summary>
        private bool paused;

        private FriendLoadingController friendLoadingController;

        public Coroutines.Future<object> Display()
        {
            return Display(false)
                .StartAndCatch();
        }

        /// <summary>
        /// Starts progress updates before the friend scene loads, then keeps its controller so
        /// later progress is routed to it. goingHome chooses DisplayHome over the named-user
        /// display.
        /// </summary>
        public IEnumerator<FriendLoadingController> DisplayVisitFriendLoading(bool goingHome, string userName = "")
        {
            InitLoadingProgress();
            return SceneLoader.Load<FriendLoadingController>(typeof(FriendLoadingRoot), LoadSceneMode.Additive, false)
                .ContinueWith(controller =>
                {
                    friendLoadingController = controller;
                    return goingHome ? controller.DisplayHome() : controller.Display(userName);
                });
        }

        public IEnumerator DisplayLoadingSpinner()
        {
            SceneRoot.gameObject.SetActive(true);
            SceneRoot.LoadingSpinnerContainer.SetActive(true);
            return Coroutines.Coroutines.Empty();
        }

        /// <summary>
        /// Does nothing when the root is already active, so a second call never restarts the fade
        /// or the progress. The main group's alpha is zeroed in both branches, but only the main
        /// branch fades it back in.
        /// </summary>
        public IEnumerator Display(bool basicScreen, float fadeDuration = loadingBasicTransition)
        {
            if (!SceneRoot.gameObject.activeSelf)
            {
                SceneRoot.gameObject.SetActive(true);
                SceneRoot.LoadingMainGroup.alpha = 0;
                SceneRoot.LoadingBasicContainer.gameObject.SetActive(basicScreen);
                SceneRoot.LoadingMainGroup.gameObject.SetActive(!basicScreen);
                
                return !basicScreen ? DisplayLoading() : DisplayLoadingBasic(fadeDuration);
            }
            return Coroutines.Coroutines.Empty();
        }

        private IEnumerator DisplayLoading()
        {
            InitLoadingProgress();
            return Coroutines.Coroutines.Yield(SceneRoot.LoadingMainGroup
                .DOFade(1.0f, loadingTransition)
                .WaitForCompletion());
        }
        
        /// <summary>
        /// Resets the bar to zero unless a temporary hide paused it, then replaces any running
        /// progress loop with a new one.
        /// </summary>
        private void InitLoadingProgress()
        {
            if (!paused)
            {
                ResetLoadingScreen();
            }
            else
            {
                paused = false;
            }
            updateLoadingFuture.SafeDispose();
            updateLoadingFuture = Coroutines.Coroutines.Start(UpdateProgress());
        }

        private IEnumerator DisplayLoadingBasic(float fadeDuration)
        {
            return Coroutines.Coroutines.Yield(SceneRoot.LoadingBasicBackground.DOColor(loadingActiveColor, fadeDuration)
                .WaitForCompletion());
        }

        /// <summary>
        /// With an active friend loader, the bar is filled and the friend scene is hidden, but the
        /// root object stays active and paused is left untouched. Otherwise the main screen, basic
        /// screen and spinner are hidden in that order before the root is deactivated.
        /// </summary>
        public IEnumerator Hide()
        {
            progressCallbacks.Clear();
            updateLoadingFuture.SafeDispose();

            if (friendLoadingController != null && friendLoadingController.IsActive())
            {
                return FillUpProgressBar()
                    .ContinueWith(() => friendLoadingController.Hide());
            }
            else
            {
                paused = false;
                return HideMainLoading()
                    .ContinueWith(() => HideLoadingBasic())
                    .ContinueWith(() => HideLoadingSpinner())
                    .ContinueWith(() => SceneRoot.gameObject.SetActive(false));
            }
        }

        public IEnumerator HideTemporary()
        {
            paused = true;
            updateLoadingFuture.SafeDispose();
            return FadeOutMainLoading()
                .ContinueWith(() => SceneRoot.gameObject.SetActive(false));
        }

        private IEnumerator FadeOutMainLoading()
        {
            return Coroutines.Coroutines.Yield(SceneRoot.LoadingMainGroup
                .DOFade(0, loadingTransition)
                .WaitForCompletion());
        }

        private IEnumerator HideLoadingBasic()
        {
            // The fade runs only when the basic container is shown. The container is deactivated
            // once the colour fade completes.
            if (SceneRoot.LoadingBasicContainer.gameObject.activeInHierarchy)
            {
                yield return SceneRoot.LoadingBasicBackground
                        .DOColor(loadingInactiveColor, loadingBasicTransition)
                        .OnComplete(() => SceneRoot.LoadingBasicContainer.gameObject.SetActive(false))
                        .WaitForCompletion();
            }
        }

        private void HideLoadingSpinner()
        {
            // Spinner is hidden whenever it is currently shown.
            if (SceneRoot.LoadingSpinnerContainer.activeSelf)
            {
               SceneRoot.LoadingSpinnerContainer.SetActive(false);
            }
        }

        /// <summary>
        /// Compares the bar's fill, not loadingProgress. For example, a fill of 0.6 tweens to 1,
        /// while 0.98 or more adds nothing.
        /// </summary>
        private IEnumerator FillUpProgressBar()
        {
            return SceneRoot.ProgressBar.fillAmount < doneLoadingValue
                ? SetVisualProgress(1f)
                : Coroutines.Coroutines.Empty();
        }

        private IEnumerator HideMainLoading()
        {
            yield return FillUpProgressBar()
                .ContinueWith(() => FadeOutMainLoading());
        }

        /// <summary>
        /// Supplies the formatted flowers icon under the name icon_flowers for the localised text.
        /// </summary>
        public void UpdateText(string textKey)
        {
            SceneRoot.LoadingText.gameObject.SetActive(true);
            SceneRoot.LoadingText.text = LocalisationService.GetText(textKey,
                    "icon_flowers", Core.TextMeshProConstants.Flowers.ToFormattedString());
        }

        public void RegisterLoadingProgressReporter(LoadingID callerId, AccumulatedDownloadMonitor monitor)
        {
            RegisterLoadingProgressReporter(callerId, monitor.GetTotalProgress);
        }

        public void RegisterLoadingProgressReporter(LoadingID callerId, Func<float> progressCallback)
        {
            if (progressCallbacks.ContainsKey(callerId))
            {
                progressCallbacks[callerId] = progressCallback;
            }
            else
            {
                progressCallbacks.Add(callerId, progressCallback);
            }
        }

        public void UpdateSbsId()
        {
            SceneRoot.SbsUserIdText.gameObject.SetActive(true);
            SceneRoot.SbsUserIdText.text = SBSUtil.FormattedUserId();
        }

        /// <summary>
        /// For example, with two callbacks reporting 0.5 and 1.0, the total is 0.05 + 0.475 × 0.5 +
        /// 0.475 × 1 = 0.7625. With no callbacks the total stays 0.05. Each pass waits for its
        /// half-second tween, and the loop ends only when loadingProgress reaches 0.98 or the
        /// future is disposed.
        /// </summary>
        public IEnumerator UpdateProgress()
        {
            float totalProgress = 0;
            float childProgress = 0;
            while (true)
            {
                totalProgress = initialLoadingProgress;
                foreach (KeyValuePair<LoadingID, Func<float>> progressCallback in progressCallbacks)
                {
                    childProgress = progressCallback.Value();
                    totalProgress += ((1 - initialLoadingProgress) / progressCallbacks.Count) * childProgress;
                }

                yield return SetVisualProgress(totalProgress);

                if (loadingProgress >= doneLoadingValue)
                {
                    yield break;
                }
            }
        }

        /// <summary>
        /// The target is never below the current value, so the bar does not move backwards. The
        /// text shows a truncated percent: 0.7625 shows "76".
        /// </summary>
        private IEnumerator SetVisualProgress(float progress)
        {
            // Kills the previous tween without completing it, so loadingProgress keeps its partly
            // tweened value as the new starting point.
            this.animatedProgress.Kill(false);
            progress = Mathf.Max(progress, loadingProgress);
            this.animatedProgress = DOTween.To(() => loadingProgress,
                    x => loadingProgress = x,
                    progress,
                    0.5f)
                .OnUpdate(() =>
                {
                    if (friendLoadingController != null && friendLoadingController.IsActive())
                    {
                        friendLoadingController.SetProgress(loadingProgress);
                    }
                    else
                    {
                        SceneRoot.ProgressText.text = ((int)(loadingProgress * 100)).ToString();
                        SceneRoot.ProgressBar.fillAmount = loadingProgress;
                    }
                });
            return Coroutines.Coroutines.Yield(this.animatedProgress.WaitForCompletion());
        }

        /// <summary>
        /// Clears the basic background and the bar, and zeroes the friend loader's progress too
        /// when it is active.
        /// </summary>
        private void ResetLoadingScreen()
        {
            SceneRoot.LoadingBasicBackground.color = loadingInactiveColor;

            UpdateText("loading.iso.now_loading");

            SceneRoot.ProgressBar.fillAmount = 0;
            loadingProgress = 0;

            if (friendLoadingController != null && friendLoadingController.IsActive())
            {
                friendLoadingController.SetProgress(0);
            }
        }

        public void UpdateProgressManually(float progress)
        {
            // The returned routine is ignored, but the tween starts at once and runs on its own. A
            // later SetVisualProgress call kills it.
            SetVisualProgress(progress);
        }
        
        public override void Dispose()
        {
            friendLoadingController.SafeDispose();
            SceneRoot.DestroyOwner();
            base.Dispose();
        }

        /// <summary>
        /// Back-button presses routed to this handler do nothing.
        /// </summary>
        public void OnBackButton() {}

        public void ClearProgressCallbacks()
        {
            progressCallbacks?.Clear();
        }
    }
}
