using System.Linq;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// The island's flowers. Placing, building and upgrading items adds flowers, storing or
    /// selling them removes them; MaxFlowers only ever grows (UpdateMaxFlowers) and unlocks the
    /// hidden-object scenes, which also give June her level.
    /// </summary>
    public class FlowerStateService
    {
        [Inject] public IsoItemStateService IsoItemStateService { private get; set; }
        [Inject] public SceneConfigService SceneConfigService { private get; set; }

        private FlowerState state;

        private IslandId currentIsland;

        public int MaxFlowers
        {
            get { return state.MaxFlowers; }
        }

        public int CurrentFlowers
        {
            get { return state.CurrentFlowers; }
        }

        public void Init(FlowerState state, IslandId currentIsland = IslandId.Island_1)
        {
            this.state = state;
            this.currentIsland = currentIsland;
        }

        public int GetCurrentFlowers()
        {
            return state.CurrentFlowers;
        }

        /// <summary>
        /// Flowers added also count for the current island and raise MaxFlowers when they pass it.
        /// </summary>
        public void AddFlowers(int amount)
        {
            SetCurrentFlowers(state.CurrentFlowers + amount);
            UpdateMaxFlowers(state.CurrentFlowers);
        }

        /// <summary>
        /// Never goes below zero; MaxFlowers stays where it is.
        /// </summary>
        public void RemoveFlowers(int amount)
        {
            SetCurrentFlowers(System.Math.Max(0, state.CurrentFlowers - amount));
        }

        /// <summary>
        /// Raises MaxFlowers to the given count; a lower count leaves it as it is.
        /// </summary>
        public void UpdateMaxFlowers(int flowers)
        {
            if (flowers > state.MaxFlowers)
            {
                state.MaxFlowers = flowers;
            }
        }

        /// <summary>
        /// The flowers the player's placed items give now, worked out from the items rather than
        /// the stored count.
        /// </summary>
        public int GetCalculatedCurrentFlowers()
        {
            return IsoItemStateService.PlayerNonStaticIsoItems
                .Where(isoItem => isoItem.Config != null)
                .Sum(isoItem => isoItem.GetFlowers());
        }

        /// <summary>
        /// June's level: one, plus one for each hidden-object scene that MaxFlowers has unlocked.
        /// </summary>
        public int GetJuneLevel()
        {
            return 1 + SceneConfigService.Configs.Count(config =>
                !config.IsAdventureScene() && config.Unlock.Flowers > 0 && config.Unlock.Flowers <= state.MaxFlowers);
        }

        private void SetCurrentFlowers(int flowers)
        {
            state.CurrentFlowers = flowers;
            state.FlowersPerIsland[currentIsland] = flowers;
        }
    }
}
