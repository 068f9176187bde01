/*
 * Shows a fallback video ad in a two-step flow. Init records the link, hides the buttons and
 * resolves the asset to a stream URL. It prepares the player and reports Success or Failure. Play
 * then shows the canvas and runs the video. Afterwards it wires and fades in the close and
 * call-to-action buttons. Close hides everything; the other button opens the link stored by Init.
 */
using System.Collections;
using System.Collections.Generic;
using Cliffhanger;
using DG.Tweening;
using NLog;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Video;
using Alsanor.Adv5.Cliffhanger;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.VideoAds
{
    public class VideoAdsFallbackController : SceneController<VideoAdsFallbackController,VideoAdsFallbackRoot>
    {
        private string callToActionUrl;
        private readonly Log Log = Log.Logger<VideoAdsFallbackController>();
        [Inject]
        public AssetBundleService AssetBundleService {private get; set; }
        [Inject]
        public IVideoPlayer VideoPlayer {private get; set; }
        
        /// <summary>
        /// The root is activated with its canvas off, so the player can be prepared without showing
        /// UI; the base Init runs before the asset lookup.
        /// </summary>
        public IEnumerator<VideoAdResult> Init(string assetName, string callToActionUrl)
        {
            this.callToActionUrl = callToActionUrl;
            SceneRoot.CallToActionButtonCanvasGroup.alpha = 0;
            SceneRoot.CloseButtonCanvasGroup.alpha = 0;
            SceneRoot.gameObject.SetActive(true);
            SceneRoot.Canvas.gameObject.SetActive(false);
            Log.Debug("stream url: {0}", assetName);
            return Init()
                .ContinueWith(() => AssetBundleService.GetUrlForAsset(assetName))
                .ContinueWith((OptionalResult<string> optional) =>
                {
                    // Once the player is initialized the root is deactivated again until Play.
                    if (optional.HasValue)
                    {
                        return VideoPlayer.Init(SceneRoot.VideoPlayer,optional.Value, ()=>{})
                            .ContinueWith(()=> { SceneRoot.gameObject.SetActive(false); })
                            .ContinueWith(() => VideoAdResult.Success);
                    }
                    // Without a URL for the asset, Failure is yielded and the player is left
                    // untouched.
                    return Coroutines.Coroutines.Yield(VideoAdResult.Failure);
                });
        }

        /// <summary>
        /// Must follow a successful Init, which prepared the player and set the call-to-action
        /// link.
        /// </summary>
        public IEnumerator Play()
        {
            SceneRoot.CallToActionButtonCanvasGroup.alpha = 0;
            SceneRoot.CloseButtonCanvasGroup.alpha = 0;
            SceneRoot.gameObject.SetActive(true);
            SceneRoot.Canvas.gameObject.SetActive(true);
            // Listeners and fades are attached only after VideoPlayer.Play's sequence completes,
            // so the buttons stay invisible and inert until then.
            return VideoPlayer.Play()
                .ContinueWith(()=>
                {
                    AddListeners();
                    SceneRoot.CloseButtonCanvasGroup.DOFade(1,  .3f );
                    SceneRoot.CallToActionButtonCanvasGroup.DOFade(1,  .3f );
                });
        }

        
        private void AddListeners()
        {
            // Clearing first keeps repeated Play calls from stacking duplicate click handlers.
            SceneRoot.CloseButton.RemoveAllButtonListeners();
            SceneRoot.CallToActionButton.RemoveAllButtonListeners();
            SceneRoot.CloseButton.onClick.AddListener(OnCloseButton);
            SceneRoot.CallToActionButton.onClick.AddListener(OnCallToActionButton);
        }
        
        private void OnCloseButton()
        {
            Hide();
        }

        private void OnCallToActionButton()
        {
            UrlUtil.OpenWindow(callToActionUrl);
        }

        /// <summary>
        /// Deactivates the root and its canvas, then asks the player to hide.
        /// </summary>
        private void Hide()
        {
            SceneRoot.gameObject.SetActive(false);
            SceneRoot.Canvas.gameObject.SetActive(false);
            VideoPlayer.Hide();
        }
    }
}
