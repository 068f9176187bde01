/*
 * Drives a fill-image progress bar from download progress. InitLoadingProgressMonitoring creates
 * an accumulated monitor whose progress events update a shared total, and starts a coroutine that
 * keeps tweening the image's fill toward that total until it reaches the done threshold. Callers
 * can wait on WaitForProgressAnimationFinished. Dispose stops the coroutine, the monitor and the
 * tween.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Alsanor.Adv5.Loading;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using Alsanor.Services;
using AssetBundleManager = Alsanor.Services.AssetBundleManager;

public class DownloadIndicatorController : IDisposable {
    /// <summary>
    /// Fill level treated as finished; both the update loop and the wait method compare against it.
    /// </summary>
    private const float LoadingDoneProgress = 0.98f;
    private Image progressViewImage;
    private Tweener animatedProgress;
    private Future updateLoadingFuture;
    private AccumulatedDownloadMonitor downloadMonitor;

    /// <summary>
    /// Written by progress events and read by the update loop on each pass.
    /// </summary>
    private float totalProgress = 0;
    
    private readonly Dictionary<string, float> assetProgress = new Dictionary<string, float>();
    public AssetBundleManager.DownloadMonitor DownloadMonitor => downloadMonitor;

    public DownloadIndicatorController(Image progressViewImage) {
        this.progressViewImage = progressViewImage;
    }

    public void InitLoadingProgressMonitoring(IEnumerable<string> assets) {
        downloadMonitor = new AccumulatedDownloadMonitor(assets);
        downloadMonitor.OnProgress += OnProgress;
        
        assetProgress.Clear();

        //Init to 0 progress
        foreach (var asset in assets) {
            assetProgress[asset] = 0;
        }

        // Stops a loop left from an earlier call, so only one loop drives the image.
        updateLoadingFuture.SafeDispose();
        updateLoadingFuture = UpdateProgress().StartAndCatch();
    }

    public void Dispose() {
        updateLoadingFuture.SafeDispose();
        downloadMonitor.SafeDispose();
        animatedProgress.SafeKill(true);
        animatedProgress = null;

        progressViewImage = null;
    }

    public IEnumerator WaitForProgressAnimationFinished() {
        var shownProgress = progressViewImage.fillAmount;
        while (shownProgress <= LoadingDoneProgress) {
            yield return null;
            // ReSharper disable once Unity.InefficientPropertyAccess
            shownProgress = progressViewImage.fillAmount;
        }
    }

    /// <summary>
    /// Ignores the single-asset values and takes the monitor's accumulated total instead.
    /// </summary>
    private void OnProgress(string asset, float progress) {
        totalProgress = downloadMonitor.GetTotalProgress();
    }

    private IEnumerator UpdateProgress() {
        while (true) {
            var progress = totalProgress;
            // Each pass lasts about the tween's 0.5 seconds, so the total is sampled roughly twice
            // a second.
            yield return TweenTo(progress);

            // loading done
            if (progress >= LoadingDoneProgress) {
                yield break;
            }
        }
    }

    private IEnumerator TweenTo(float progress) {
        var shownProgress = progressViewImage.fillAmount;
        // Keeps the bar from moving backwards: a shown fill of 0.6 and a reported 0.4 give a
        // target of 0.6.
        var targetProgress = Mathf.Max(progress, shownProgress);

        // Stops the previous tween before the next one starts writing the fill.
        animatedProgress.Kill();
        animatedProgress = DOTween.To(() => shownProgress, x => shownProgress = x, targetProgress, 0.5f)
            .OnUpdate(() => { progressViewImage.fillAmount = shownProgress; });

        return Coroutines.Yield(animatedProgress.WaitForCompletion());
    }
}
