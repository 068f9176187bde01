using Alsanor.Adv5.Core;
using Alsanor.Adv5.PlayerProfiles;
using Alsanor.Adv5.Services;
using UnityEngine;

namespace Alsanor.Adv5.Hud
{
    /// <summary>
    /// The HUD's flowers with June's level. The bar shows the way to the flowers that unlock the
    /// next scene; at the last level it is full, in its own colour while the current flowers are
    /// below the most ever reached (catching up after items were stored or sold). June's avatar
    /// opens the player's profile.
    /// </summary>
    public class FlowersHudViewController : AmountHudViewController
    {
        [Inject]
        public FlowerStateService FlowerStateService { private get; set; }

        [Inject]
        public SceneConfigService SceneConfigService { private get; set; }

        [Inject]
        public InjectionService InjectionService { private get; set; }

        [Inject]
        public SocialFriendsService SocialFriendsService { private get; set; }

        private FlowersHudView view
        {
            get { return controlledView as FlowersHudView; }
        }

        /// <summary>
        /// World position of June's avatar in the HUD (its tutorial anchor where there is one),
        /// where the profile tutorial points.
        /// </summary>
        public Vector3 AvatarWorldPos
        {
            get
            {
                if (view.AvatarTutorialAnchor != null)
                {
                    return view.AvatarTutorialAnchor.position;
                }

                return view.AvatarView.transform.position;
            }
        }

        public override void OnRegistered(ResourceHudView hudView, HudGroupType groupType)
        {
            base.OnRegistered(hudView, groupType);
            if (view != null && view.AvatarView != null)
            {
                InjectionService.Inject(new PlayerProfileAvatarViewController()).Init(view.AvatarView, SocialFriendsService.GetMeUser());
            }
        }

        protected override int GetAmount()
        {
            return FlowerStateService.CurrentFlowers;
        }

        protected override void ShowAmount(int amount)
        {
            base.ShowAmount(amount);
            if (view == null)
            {
                return;
            }

            if (view.LevelText != null)
            {
                view.LevelText.text = FlowerStateService.GetJuneLevel().ToString();
            }

            if (view.Fill == null)
            {
                return;
            }

            var maxFlowers = FlowerStateService.MaxFlowers;
            var next = SceneConfigService.GetNextUnlockableConfig(maxFlowers);
            if (next != null)
            {
                view.Fill.color = view.DefaultColor;
                view.Fill.fillAmount = Mathf.Clamp01((float) amount / next.Unlock.Flowers);
            }
            else if (amount < maxFlowers)
            {
                view.Fill.color = view.MaxLevelCatchUpColor;
                view.Fill.fillAmount = Mathf.Clamp01((float) amount / maxFlowers);
            }
            else
            {
                view.Fill.color = view.MaxLevelColor;
                view.Fill.fillAmount = 1f;
            }
        }
    }
}
