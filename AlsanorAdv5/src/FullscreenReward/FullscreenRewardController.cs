/*
 * Hosts one fullscreen reward at a time. ShowAndAwait builds a reward presenter of type T, then
 * chains scene init, hiding the HUD and blurring, the presenter's own show-and-wait, removal from
 * the popup stack with the HUD restored, and finally disposal.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Coroutines;
using System.Collections;

namespace Alsanor.Adv5.FullscreenReward
{
    public class FullscreenRewardController : PopupSceneController<FullscreenRewardController, FullscreenRewardRoot>
    {
        private IFullscreenReward fullscreenRewardController;

        [Inject]
        public HudController HudController { private get; set; }

        [Inject]
        public BlurController BlurController { private get; set; }

        public IEnumerator ShowAndAwait<T>(RewardController rewardController, int giftBoxAsset = 0) where T : IFullscreenReward, new()
        {
            // A presenter left from an earlier call is disposed before it is replaced.
            fullscreenRewardController.SafeDispose();
            fullscreenRewardController = InjectionService.Inject<T>(new T());
            // The presenter writes into SceneRoot here, before the scene's Init coroutine runs, so
            // SceneRoot must already be assigned.
            fullscreenRewardController.Init(SceneRoot, rewardController, giftBoxAsset);
            return Init()
                .ContinueWith(BlurAndHideHud)
                .ContinueWith(fullscreenRewardController.ShowAndAwait)
                .ContinueWith(ShowHudAndInvokeStackListener)
                .ContinueWith(Dispose);
        }

        private IEnumerator BlurAndHideHud()
        {
            // The HUD is hidden first; the blur starts only after that coroutine finishes.
            return HudController.Hide().ContinueWith(() => BlurController.BlurAndAwait(BlurCamera.All, GetType()));
        }
        
        private IEnumerator ShowHudAndInvokeStackListener()
        {
            PopupLoader.RemovePopupEntry<FullscreenRewardController, FullscreenRewardRoot>();
            return HudController.Display();
        }

        public override void Dispose()
        {
            fullscreenRewardController.SafeDispose();
            fullscreenRewardController = null;
            base.Dispose();
        }

        /// <summary>
        /// Left empty, so the popup close action does not end the reward flow.
        /// </summary>
        protected override void OnCloseAction()
        {
        }
    }
}
