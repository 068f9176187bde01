/*
 * Prepares and plays a cliffhanger video found by asset name. Init resolves the asset's stream URL
 * and passes it to the video player. A failed lookup counts as having no cliffhanger, and Init
 * then finishes empty. Either way the player is hidden once Init ends, so it stays hidden until
 * Play. Play turns the touch blocker on and calls Hide, which turns it off again, when playback
 * ends.
 */
using System;
using System.Collections;
using NLog;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using Logger = NLog.Log;

namespace Alsanor.Adv5.Cliffhanger
{
    public class CliffhangerController : SceneController<CliffhangerController, CliffhangerRoot>
    {
        readonly Logger Log = Logger.Logger<CliffhangerController>();

        [Inject]
        public AssetBundleService AssetBundleService { get; set; }

        [Inject]
        public IVideoPlayer VideoPlayer { get; set; }

        public IEnumerator Init(string assetName, Action onFirstFrame, bool letterboxing)
        {
            return AssetBundleService.GetUrlForAsset(assetName).Catch(exception =>
            {
                // In test mode a missing cliffhanger is expected, so no warning is logged.
                if (!TestContentUtils.IsInTestMode())
                {
                    Log.Warn("Could not load cliffhanger: {0}", assetName);
                }

                return OptionalResult.None;
            }).ContinueWith(optional =>
            {
                if (optional.HasValue)
                {
                    Log.Debug("stream url: {0}", optional.Value);

                    return VideoPlayer.Init(optional.Value, onFirstFrame, letterboxing);
                }

                // No Cliffhanger - continue
                return Alsanor.Coroutines.Coroutines.Empty();
            }).ContinueWith(() => Hide());
        }

        public IEnumerator Play()
        {
            // The blocker stays active for the whole playback, so touches don't reach the scene
            // behind the video.
            SceneRoot.TouchBlocker.SetActive(true);

            return VideoPlayer.Play().ContinueWith(() => Hide());
        }

        void Hide()
        {
            SceneRoot.TouchBlocker.SetActive(false);
            VideoPlayer.Hide();
        }
    }
}
