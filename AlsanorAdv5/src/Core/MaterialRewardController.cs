/*
 * Material reward that carries a rarity alongside id and amount. The sprite key is built from the
 * material Id, and the title is the localised material name. Claim first advances the
 * MaterialsCollected challenge by Amount, then adds the same amount to material state. Tracking
 * starts from the base parameters and overwrites currency and rarity.
 */
using System;
using System.Collections.Generic;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using UnityEngine;
using DownloadMonitor = Alsanor.Services.AssetBundleManager.DownloadMonitor;

namespace Alsanor.Adv5.Core
{
    public class MaterialRewardController : RewardController
    {
        [Inject]
        public MaterialStateService MaterialStateService { private get; set; }

        [Inject]
        public ChallengesStateService ChallengesStateService { private get; set; }

        public Rarity Rarity { get; private set; }

        public void Init(RewardConfig config, string id, Rarity rarity, int amount)
        {
            // Rarity is stored before the base Init runs, and only this overload sets it.
            Rarity = rarity;
            base.Init(config, id, amount);
        }

        public override IEnumerator<Sprite> GetGenericSprite(DownloadMonitor monitor = null)
        {
            // For example, Id "wood" gives the key "ic_material_wood", and the monitor is ignored.
            return Coroutines.Coroutines.Yield(SpriteLibraryService.GetSprite(@"ic_material_"+Id));
        }

        public override string GetTitleText()
        {
            return LocalisationService.GetMaterialName(Id);
        }

        public override string GetSubtitleText()
        {
            return Amount.ToString();
        }

        public override void Claim()
        {
            ChallengesStateService.ProgressTask(ChallengeType.MaterialsCollected, Amount);
            MaterialStateService.Add(new RequiredMaterialConfig() { Id = Id, Amount = Amount});
        }

        public override Dictionary<string, object> DefaultTrackingParameters()
        {
            var ret = base.DefaultTrackingParameters();
            // Both values come from Config, not from the Rarity property: currency is the
            // lowercased config type, and rarity is the lowercased config Id.
            ret["currency"] = Config.Type.ToString().ToLower();
            ret["rarity"] = Config.Id.ToLower();
            return ret;
        }
    }
}
