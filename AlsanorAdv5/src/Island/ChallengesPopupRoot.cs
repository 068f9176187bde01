/*
 * Holds the scene references that the challenges popup controller reads, including one task slot
 * view per difficulty, indexed by the difficulty's integer value.
 */
using System;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.FullscreenReward;
using Alsanor.Adv5.HiddenObject;
using Alsanor.Adv5.Hud;
using UnityEngine.UI;

namespace Alsanor.Adv5.Island
{
    public class ChallengesPopupRoot : PopupSceneRoot<ChallengesPopupRoot, ChallengesPopupController>
    {
        public Button CloseButton;
        public TMPro.TextMeshProUGUI TitleTxt;
        public TMPro.TextMeshProUGUI SubtitleDateTxt;
        public ChasePrizeView ChasePrizeView;
        public ChallengeTaskSlotView[] TaskSlotViews;
        public ChallengesCheatView ChallengesCheatView;
        public DrawerView DrawerView;

        /// <summary>
        /// Lists the fullscreen reward scene as the only sub-scene of this popup.
        /// </summary>
        public override Type[] GetSubScenes()
        {
            return new[]
            {
                typeof(FullscreenRewardRoot)
            };
        }
    }
}
