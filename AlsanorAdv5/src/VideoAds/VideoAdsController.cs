using System.Collections;
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.VideoAds
{
    /// <summary>
    /// The screen around a rewarded video ad: "in progress" while the ad network shows the ad
    /// (cancel stops it), "unavailable" when no ad can be shown, and after a watched ad the
    /// button that takes the reward. ShowAd ends with the outcome once the player has left the
    /// screen.
    /// </summary>
    public class VideoAdsController : SceneController<VideoAdsController, VideoAdsRoot>
    {
        [Inject]
        public IVideoAdsService VideoAdsService { private get; set; }

        private WaitForCompletion closed = new WaitForCompletion();
        private string adUnitId;
        private bool showing;

        public IEnumerator<VideoAdResult> ShowAd(string adUnitId, Dictionary<string, object> trackingData)
        {
            this.adUnitId = adUnitId;
            closed = new WaitForCompletion();
            SceneRoot.gameObject.SetActive(true);
            SceneRoot.TitleText.text = LocalisationService.GetText("popup.videoads.title");
            SceneRoot.InProgressText.text = LocalisationService.GetText("popup.videoads.in_progress");
            SceneRoot.UnavailableText.text = LocalisationService.GetText("popup.videoads.unavailable");
            SceneRoot.CancelButtonText.text = LocalisationService.GetText("popup.videoads.cancel");
            SceneRoot.AcceptRewardButtonText.text = LocalisationService.GetText("popup.videoads.accept_reward");
            SceneRoot.AcceptRewardButton.gameObject.SetActive(false);
            SceneRoot.CancelButton.onClick.AddListener(OnCancel);
            SceneRoot.AcceptRewardButton.onClick.AddListener(closed.Complete);

            if (!VideoAdsService.IsSupported())
            {
                SetState(false);
                return closed.Await().ContinueWith(() => Finish(VideoAdResult.Failure));
            }

            SetState(true);
            VideoAdsService.SetTrackingData(adUnitId, trackingData);
            showing = true;
            return VideoAdsService.Show(adUnitId).ContinueWith(result =>
            {
                showing = false;
                if (result != VideoAdResult.Success)
                {
                    return Coroutines.Coroutines.Yield(Finish(result));
                }

                // The reward is taken with the button, so the player sees what the ad gave.
                SceneRoot.InProgressContainer.SetActive(false);
                SceneRoot.CancelButton.gameObject.SetActive(false);
                SceneRoot.AcceptRewardButton.gameObject.SetActive(true);
                return closed.Await().ContinueWith(() => Finish(VideoAdResult.Success));
            });
        }

        private void SetState(bool inProgress)
        {
            SceneRoot.InProgressContainer.SetActive(inProgress);
            SceneRoot.UnavailableContainer.SetActive(!inProgress);
            SceneRoot.CancelButton.gameObject.SetActive(true);
        }

        private void OnCancel()
        {
            if (showing)
            {
                VideoAdsService.Cancel(adUnitId);
                return;
            }

            closed.Complete();
        }

        private VideoAdResult Finish(VideoAdResult result)
        {
            SceneRoot.CancelButton.onClick.RemoveListener(OnCancel);
            SceneRoot.AcceptRewardButton.onClick.RemoveAllListeners();
            SceneRoot.gameObject.SetActive(false);
            return result;
        }
    }
}
