using System.Collections.Generic;
using UnityEngine;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using DownloadMonitor = Alsanor.Services.AssetBundleManager.DownloadMonitor;

namespace Alsanor.Adv5.Core
{
    /// <summary>
    /// Reward of star boxes or mastery boxes: the config's id names the box type ("masterybox",
    /// else a star box), the amount is the number of boxes added on claim.
    /// </summary>
    public class StarboxRewardController : RewardController
    {
        [Inject]
        public StarBoxStateService StarBoxStateService { private get; set; }

        public BoxType BoxType { get; private set; }

        /// <summary>
        /// Set by the owner once the box is won or owned (a challenge prize is from the start);
        /// the box is then shown opened rather than as a prize still to get.
        /// </summary>
        public bool IsWonOrObtained { get; set; }

        public void Init(RewardConfig config)
        {
            BoxType = config.IsMasteryBox() ? BoxType.MasteryBox : BoxType.StarBox;
            Init(config, config.Id, config.Amount);
        }

        public override IEnumerator<Sprite> GetGenericSprite(DownloadMonitor monitor = null)
        {
            return Coroutines.Coroutines.Yield(SpriteLibraryService.GetSprite(GetSpriteName()));
        }

        public override string GetTitleText()
        {
            return LocalisationService.GetRewardName(Config.Type);
        }

        public override string GetSubtitleText()
        {
            return Amount.ToString();
        }

        public override void Claim()
        {
            StarBoxStateService.Add(BoxType, Amount);
        }

        public override Dictionary<string, object> DefaultTrackingParameters()
        {
            var ret = base.DefaultTrackingParameters();
            ret["currency"] = BoxType.ToString().ToLowerInvariant();
            return ret;
        }

        private string GetSpriteName()
        {
            return BoxType == BoxType.MasteryBox ? "ic_masterybox" : "ic_starbox";
        }
    }
}
