using Alsanor.Adv5.Tutorial;
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Which tutorials the player has seen. CurrentStep is the step of the first-time funnel the
    /// player is in (empty once the funnel is done); SeenVolumeTransitions the highest volume whose
    /// transition was shown.
    /// </summary>
    public class TutorialState
    {
        [JsonProperty("step")]
        public string CurrentStep { get; set; } = string.Empty;

        [JsonProperty("volume_transitions")]
        public int SeenVolumeTransitions { get; set; }

        [JsonProperty("energy_discount")]
        public FunnelEnergyDiscountState EnergyDiscountState { get; set; }

        /// <summary>
        /// The PlayerProfileTutorialState value, kept as its number.
        /// </summary>
        [JsonProperty("profile")]
        public int PlayerProfileTutorial { get; set; }

        [JsonProperty("storage")]
        public bool HasSeenStorageTutorial { get; set; }

        [JsonProperty("starbox")]
        public bool HasSeenStarboxTutorial { get; set; }

        [JsonProperty("landmark")]
        public bool HasSeenLandmarkTutorial { get; set; }

        [JsonProperty("photobook")]
        public bool HasSeenPhotobookTutorial { get; set; }

        [JsonProperty("challenges")]
        public bool HasSeenChallengesTutorial { get; set; }

        [JsonProperty("visit_friends")]
        public bool HasSeenVisitFriendsTutorial { get; set; }

        [JsonProperty("ho_hint")]
        public bool HasSeenHOHintTutorial { get; set; }

        [JsonProperty("ho_penalty")]
        public bool HasSeenHOPenaltyTutorial { get; set; }

        [JsonProperty("starboost")]
        public bool HasSeenStarBoostSceneBrowserTutorial { get; set; }

        [JsonProperty("starboost_starbox")]
        public bool HasSeenStarBoostStarboxTutorial { get; set; }

        [JsonProperty("egg_selection")]
        public bool HasSeenEggSelectionTutorial { get; set; }

        [JsonProperty("cafe_received")]
        public bool HasSeenCafeReceivedDrinksTutorial { get; set; }

        [JsonProperty("cafe_gift")]
        public bool HasSeenCafeGiftDrinksTutorial { get; set; }
    }
}
