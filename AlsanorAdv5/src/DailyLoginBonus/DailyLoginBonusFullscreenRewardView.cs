/*
 * Adds the reward image, the gift box image and the regular and special box sprites to the shared
 * view.
 */
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Features.Shared;

namespace Alsanor.Adv5.DailyLoginBonus
{
    public class DailyLoginBonusFullscreenRewardView : FullscreenRewardView
    {
        public Image RewardImage;
        public Image GiftBoxImage;
        public Sprite RegularGiftBoxAsset;
        public Sprite SpecialGiftBoxAsset;
    }
}
