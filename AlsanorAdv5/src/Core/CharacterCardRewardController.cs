/*
 * Rewards one card towards a character's photo. Init stores the photo config and the card's
 * position, then passes the photo's CharacterId as the reward id with an amount of 1. The sprite
 * is loaded from a per-character asset bundle, and both the bundle path and the asset name are
 * built from CharacterId. Claiming adds the card to the photobook state and advances the challenge
 * task for collecting character photos.
 */
using NLog;
using UnityEngine;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using Alsanor.Services.AssetBundleManager;
using System.Collections.Generic;

namespace Alsanor.Adv5.Core
{
    public class CharacterCardRewardController : RewardController
    {
        [Inject] public PhotobookStateService PhotobookStateService { private get; set; }
        [Inject] public AssetBundleService AssetBundleService { private get; set; }
        [Inject] public ChallengesStateService ChallengesStateService { private get; set; }

        readonly Log Log = Log.Logger<CharacterCardRewardController>();

        public PhotoConfig PhotoConfig { get; private set; }

        /// <summary>
        /// Shown in the subtitle as the current card count against PhotoConfig.CardsRequired.
        /// </summary>
        public int CardIndex { get; private set; }

        public void Init(RewardConfig config, PhotoConfig photoConfig, int cardIndex)
        {
            this.PhotoConfig = photoConfig;
            this.CardIndex = cardIndex;
            // PhotoConfig and CardIndex are set first because the overrides read them. The reward
            // amount is 1 whatever config.Amount holds.
            Init(config, photoConfig.CharacterId, 1);
        }

        public override IEnumerator<Sprite> GetGenericSprite(DownloadMonitor monitor = null)
        {
            var assetBundle = string.Format(AssetBundleConstants.CharacterCardBundlePathFormat, PhotoConfig.CharacterId);
            return AssetBundleService.LoadAssetBundle(assetBundle, monitor)
                .Catch((System.Exception exception) =>
                {
                    Log.Warn("No characterCard asset bundle found: {0}", assetBundle);
                    return null;
                })
                .ContinueWith<UnityEngine.AssetBundle, Sprite>((handle) => ExtractCharacterPrefab(handle));
        }

        private Sprite ExtractCharacterPrefab(AssetBundle assetBundle)
        {
            if (assetBundle == null) return null;
            return assetBundle.LoadAsset<Sprite>(string.Format(AssetBundleConstants.CharacterCardBundleFormat, PhotoConfig.CharacterId));
        }

        public override string GetTitleText()
        {
            return LocalisationService.GetCharacterName(PhotoConfig.CharacterId, 1);
        }

        public override string GetSubtitleText()
        {
            return LocalisationService.GetText("reward.charactercard.subtitle", "cards_current", CardIndex, "cards_needed", PhotoConfig.CardsRequired);
        }

        public override void Claim()
        {
            PhotobookStateService.IncreaseCards(PhotoConfig);
            ChallengesStateService.ProgressTask(ChallengeTaskType.GetCharacterPhotos);
        }

        public override Dictionary<string, object> DefaultTrackingParameters() {
            var cubeBoost = base.DefaultTrackingParameters();
            // Replaces the base quantity with 1, matching the single card passed to Init.
            cubeBoost["qty"] = 1;
            return cubeBoost;
        }
    }
}
