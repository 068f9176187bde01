/*
 * Energy reward that shows a fixed energy icon, uses the localised energy reward name as title and
 * the amount as subtitle, and on claim adds Amount to the energy state service.
 */
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using DownloadMonitor = Alsanor.Services.AssetBundleManager.DownloadMonitor;

namespace Alsanor.Adv5.Core
{
    public class EnergyRewardController : RewardController
    {
        [Inject]
        public EnergyStateService EnergyStateService { private get; set; }

        /// <summary>
        /// Adds nothing over the base initialiser and forwards all three values unchanged.
        /// </summary>
        public void Init(RewardConfig config, string id, int amount)
        {
            base.Init(config, id, amount);
        }

        public override IEnumerator<Sprite> GetGenericSprite(DownloadMonitor monitor = null)
        {
            // The sprite is looked up directly and wrapped by Coroutines.Yield to fit the
            // enumerator return type, and the monitor argument is ignored.
            return Coroutines.Coroutines.Yield(SpriteLibraryService.GetSprite(@"ic_energy"));
        }

        public override string GetTitleText()
        {
            return LocalisationService.GetRewardName(RewardType.Energy);
        }

        public override string GetSubtitleText()
        {
            return Amount.ToString();
        }

        public override void Claim()
        {
            EnergyStateService.AddEnergy(Amount);
        }
    }
}
