/*
 * Popup scene controller that shows one daily login bonus reward. Init stores the reward and
 * builds the fullscreen reward controller once. After base initialisation it displays the popup,
 * plays the fullscreen reward and then hides itself.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.DailyLoginBonus
{
    public class DailyLoginBonusRewardController : PopupSceneController<DailyLoginBonusRewardController, DailyLoginBonusRewardRoot>
    {
        private DailyLoginBonusFullscreenRewardController fullscreenRewardController;
        private RewardController rewardController;
        private bool isSpecialReward;
        
        public IEnumerator Init(RectTransform origin, RewardController rewardController, bool isSpecialReward)
        {
            this.rewardController = rewardController;
            this.isSpecialReward = isSpecialReward;
            
            InitFullScreenReward();
            
            // Display is chained after base Init, so the popup opens only once the scene is
            // initialised.
            return base.Init().ContinueWith(() => Display(origin));
        }
        
        private IEnumerator ShowFullscreenReward()
        {
            fullscreenRewardController.SetReward(rewardController, isSpecialReward);
            // SetReward runs right before showing, so the fullscreen controller's Prepare finds
            // the reward already set.
            return fullscreenRewardController.ShowAndAwait();
        }
        
        protected override void OnCloseAction()
        {
        }
        
        protected override IEnumerator Display(RectTransform origin)
        {
            return base.Display(origin)
                .ContinueWith(ShowFullscreenReward)
                .ContinueWith(Hide);
        }
        
        private void InitFullScreenReward()
        {
            if (fullscreenRewardController == null)
            {
                // Created once per popup controller and passed through InjectionService so its
                // injected services are filled; this popup's type becomes its underlying popup
                // root type.
                fullscreenRewardController = InjectionService.Inject(new DailyLoginBonusFullscreenRewardController(SceneRoot.FullscreenRewardView, typeof(DailyLoginBonusRewardController)));
            }
        }
    }
}
