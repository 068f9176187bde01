/*
 * Reward of a single iso item. Init fixes the amount at 1 and looks up the item's config by Id.
 * Claim and the tracking parameters both read that config, so Init must run before either of them.
 * Sprite loading goes through an injected GetIsoItemSpriteCommand that is given the download
 * monitor. Claim puts the item into the seasonal inbox or the normal inbox, depending on whether
 * it belongs to the currently active season.
 */
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;
using DownloadMonitor = Alsanor.Services.AssetBundleManager.DownloadMonitor;

namespace Alsanor.Adv5.Core
{
    public class IsoItemRewardController : RewardController
    {
        [Inject]
        public IsoItemConfigService IsoItemConfigService { private get; set; }

        [Inject]
        public StorageStateService StorageStateService { private get; set; }

        [Inject]
        public InjectionService InjectionService { private get; set; }

        [Inject]
        public SeasonalStateService SeasonalStateService { private get; set; }

        /// <summary>
        /// Set only by Init, from IsoItemConfigService, and read by Claim and
        /// DefaultTrackingParameters.
        /// </summary>
        public IsoItemConfig RewardConfig { get; private set; }

        /// <summary>
        /// id is actually the iso item id here (same thing anyway)
        /// </summary>
        public void Init(RewardConfig config, string isoItemId)
        {
            // The amount is always 1 for this reward, and the base Init must set Id before the
            // lookup below reads it.
            Init(config, isoItemId, 1);

            RewardConfig =  IsoItemConfigService.GetConfig(Id).Value;
        }

        public override IEnumerator<Sprite> GetGenericSprite(DownloadMonitor monitor = null)
        {
            // The command is passed through InjectionService.Inject, and the instance that call
            // returns is the one executed.
            var getIsoItemSpriteCommand = InjectionService.Inject<GetIsoItemSpriteCommand>(new GetIsoItemSpriteCommand(Id, monitor));
            return getIsoItemSpriteCommand.Execute();
        }

        public override string GetTitleText()
        {
            return LocalisationService.GetText("reward.iso");
        }

        public override string GetSubtitleText()
        {
            return LocalisationService.GetIsoItemName(Id);
        }

        public override void Claim()
        {
            // The season check uses the config's Id, which comes from the lookup made with this
            // controller's Id.
            if (SeasonalStateService.IsFromCurrentActiveSeason(RewardConfig.Id))
            {
                StorageStateService.Add(RewardConfig, 1, true, StorageStateService.BucketType.InboxSeasonal);
            }
            else
            {
                StorageStateService.Add(RewardConfig, 1, true, StorageStateService.BucketType.Inbox);
            }
        }

        /// <summary>
        /// Builds a new dictionary rather than extending the base one, so qty is always 1, matching
        /// Init, and stype3 is the lowercased item category.
        /// </summary>
        public override Dictionary<string, object> DefaultTrackingParameters()
        {
            var ret = new Dictionary<string, object>();
            ret.Add("currency", "iso_item");
            ret.Add("qty", 1);
            ret.Add("stype3", RewardConfig.Category.ToString().ToLower());
            ret.Add("itemid", Id);
            return ret;
        }
    }
}
