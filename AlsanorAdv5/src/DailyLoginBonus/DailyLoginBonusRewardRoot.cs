/*
 * Scene root that exposes the fullscreen reward view and lists the daily login bonus root as its
 * only popup source.
 */
using System;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.DailyLoginBonus
{
    public class DailyLoginBonusRewardRoot : PopupSceneRoot<DailyLoginBonusRewardRoot, DailyLoginBonusRewardController>
    {
        public DailyLoginBonusFullscreenRewardView FullscreenRewardView;
        
        public override Type[] GetPopupSources()
        {
            return new[] { typeof(DailyLoginBonusRoot) };
        }
    }
}
