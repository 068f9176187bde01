using Alsanor.Adv5.Tutorial;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Which tutorials the player has seen and where the player is in the first-time funnel. The
    /// setters change the saved state, so they run inside GameStateService.Save; the two flags at
    /// the top only steer tutorials of the running session and are not saved.
    /// </summary>
    public class TutorialStateService
    {
        private TutorialState state;

        /// <summary>
        /// Set by a seasonal tutorial that waits for the player to go on.
        /// </summary>
        public bool ContinueWithSeasonalTutorial { get; set; }

        /// <summary>
        /// Set when the visit-friends tutorial has to go on on a friend's island.
        /// </summary>
        public bool LoadVisitFriendTutorialOnRemoteIsland { get; set; }

        public void Init(TutorialState state)
        {
            this.state = state;
        }

        public string GetCurrentStep()
        {
            return state.CurrentStep ?? string.Empty;
        }

        /// <summary>
        /// An empty step ends the funnel.
        /// </summary>
        public void SetCurrentStep(string step)
        {
            state.CurrentStep = step ?? string.Empty;
        }

        public bool IsInTutorial()
        {
            return !string.IsNullOrEmpty(state.CurrentStep);
        }

        /// <summary>
        /// The guided part of the funnel: the first scenes a new player is led through, before the
        /// island opens up.
        /// </summary>
        public bool IsInGuidedFunnel()
        {
            return state.CurrentStep == FunnelConstants.StartStep;
        }

        public FunnelEnergyDiscountState GetEnergyDiscountState() => state.EnergyDiscountState;

        public PlayerProfileTutorialState GetPlayerProfileTutorialState() => (PlayerProfileTutorialState) state.PlayerProfileTutorial;

        public void SetPlayerProfileTutorialState(PlayerProfileTutorialState tutorialState) => state.PlayerProfileTutorial = (int) tutorialState;

        /// <summary>
        /// Keeps the highest volume whose transition was shown.
        /// </summary>
        public void SetSeenVolumeTransitions(int volume)
        {
            if (volume > state.SeenVolumeTransitions)
            {
                state.SeenVolumeTransitions = volume;
            }
        }

        public bool HasSeenStorageTutorial() => state.HasSeenStorageTutorial;

        public void SetHasSeenStorageTutorial() => state.HasSeenStorageTutorial = true;

        public void SetHasSeenStarboxTutorial() => state.HasSeenStarboxTutorial = true;

        public bool HasSeenLandmarkTutorial() => state.HasSeenLandmarkTutorial;

        public void SetHasSeenLandmarkTutorial() => state.HasSeenLandmarkTutorial = true;

        public bool HasSeenPhotobookTutorial() => state.HasSeenPhotobookTutorial;

        public bool HasSeenChallengesTutorial() => state.HasSeenChallengesTutorial;

        public void SetHasSeenChallengesTutorial() => state.HasSeenChallengesTutorial = true;

        public bool HasSeenVisitingFriendsTutorial() => state.HasSeenVisitFriendsTutorial;

        public void SetHasSeenVisitingFriendsTutorial() => state.HasSeenVisitFriendsTutorial = true;

        public bool HasSeenHOHintTutorial() => state.HasSeenHOHintTutorial;

        public void SetHasSeenHOHintTutorial() => state.HasSeenHOHintTutorial = true;

        public bool HasSeenHOPenaltyTutorial() => state.HasSeenHOPenaltyTutorial;

        public void SetHasSeenHOPenaltyTutorial() => state.HasSeenHOPenaltyTutorial = true;

        public void SetHasSeenStarBoostTutorial() => state.HasSeenStarBoostSceneBrowserTutorial = true;

        public bool HasSeenStarBoostStarboxTutorial() => state.HasSeenStarBoostStarboxTutorial;

        public void SetHasSeenStarBoostStarboxTutorial() => state.HasSeenStarBoostStarboxTutorial = true;

        public bool HasSeenEggSelectionTutorial() => state.HasSeenEggSelectionTutorial;

        public void SetHasSeenEggSelectionTutorial() => state.HasSeenEggSelectionTutorial = true;

        public bool HasSeenCafeReceivedDrinksTutorial() => state.HasSeenCafeReceivedDrinksTutorial;

        public void SetHasSeenCafeReceivedDrinksTutorial() => state.HasSeenCafeReceivedDrinksTutorial = true;

        public bool HasSeenCafeGiftDrinksTutorial() => state.HasSeenCafeGiftDrinksTutorial;

        public void SetHasSeenCafeGiftDrinksTutorial() => state.HasSeenCafeGiftDrinksTutorial = true;
    }
}
