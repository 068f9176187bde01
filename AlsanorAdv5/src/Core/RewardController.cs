using System.Collections.Generic;
using UnityEngine;
using Alsanor.Adv5.Services;
using DownloadMonitor = Alsanor.Services.AssetBundleManager.DownloadMonitor;

namespace Alsanor.Adv5.Core
{
    /// <summary>
    /// One reward the player can get: what it shows (sprite, title, subtitle), what claiming it
    /// changes, and how it is tracked. RewardControllerFactory makes the subclass for each reward
    /// type and injects it; Init sets the config and the id and amount it grants.
    /// </summary>
    public abstract class RewardController
    {
        [Inject]
        public LocalisationService LocalisationService { protected get; set; }

        [Inject]
        public SpriteLibraryService SpriteLibraryService { protected get; set; }

        public RewardConfig Config { get; private set; }

        public string Id { get; private set; }

        public int Amount { get; private set; }

        public void Init(RewardConfig config, string id, int amount)
        {
            Config = config;
            Id = id;
            Amount = amount;
        }

        /// <summary>
        /// The reward's icon, downloaded where it is not in the build.
        /// </summary>
        public abstract IEnumerator<Sprite> GetGenericSprite(DownloadMonitor monitor = null);

        /// <summary>
        /// The icon for the amount (a pile of coins for many coins); the generic icon unless a
        /// reward has piles.
        /// </summary>
        public virtual IEnumerator<Sprite> GetPileSprite(DownloadMonitor monitor = null)
        {
            return GetGenericSprite(monitor);
        }

        public abstract string GetTitleText();

        public abstract string GetSubtitleText();

        /// <summary>
        /// Grants the reward: changes the state it names.
        /// </summary>
        public abstract void Claim();

        /// <summary>
        /// What the analytics get for this reward: its kind (the config's id, or its type where
        /// it has none) and the amount.
        /// </summary>
        public virtual Dictionary<string, object> DefaultTrackingParameters()
        {
            var parameters = new Dictionary<string, object>();
            parameters.Add("currency", string.IsNullOrEmpty(Id) ? Config.Type.ToString().ToLowerInvariant() : Id);
            parameters.Add("qty", Amount);
            return parameters;
        }
    }
}
