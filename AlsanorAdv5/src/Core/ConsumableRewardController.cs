/*
 * Rewards a consumable identified by a string id. Only the star boost id has an effect on Claim,
 * which adds Amount star boosts; any other id is logged and ignored. GetGenericSprite returns the
 * star boost icon for every id.
 */
using NLog;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using Alsanor.Services.AssetBundleManager;

namespace Alsanor.Adv5.Core
{
    public class ConsumableRewardController : RewardController
    {
        [Inject] public StarBoostStateService StarBoostService { private get; set; }
        readonly Log Log = Log.Logger<ConsumableRewardController>();

        public void Init(RewardConfig config, string id)
        {
            Init(config, id, config.Amount);
        }

        public override IEnumerator<Sprite> GetGenericSprite(DownloadMonitor monitor = null) 
        {
            return Coroutines.Coroutines.Yield(SpriteLibraryService.GetSprite("ic_starboost"));
        }

        public override string GetTitleText()
        {
            // The localisation key is built from Config.Id, so an id of potion looks up
            // reward.potion.
            return LocalisationService.GetText(string.Format("reward.{0}", Config.Id));
        }

        public override string GetSubtitleText()
        {
            return Config.Amount.ToString();
        }

        public override void Claim()
        {
            // Uses ordinal string equality, so the id must match BoostConstants.StarBoost exactly,
            // including case.
            if(Config.Id == BoostConstants.StarBoost)
            {
                StarBoostService.AddStarBoost(Config.Amount);
            } else {
                Log.Warn("Couldn't apply Consumable Reward with id: " + Config.Id);
            }
        }

        public override Dictionary<string, object> DefaultTrackingParameters()
        {
            return new Dictionary<string, object>(){
                {"currency", Config.Id.ToLower()},
                {"qty", Config.Amount}
            };
        }
    }
}
