using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// The whole saved game of one player: the meta data that the store and the migrations keep
    /// (creation and modification times, the applied migrations) and the player's state.
    /// GameStateService loads it, hands its parts to the state services and saves it.
    /// </summary>
    public class GameState
    {
        [JsonProperty("meta")]
        public MetaState MetaState { get; set; } = new MetaState();

        [JsonProperty("user")]
        public UserState UserState { get; set; } = new UserState();
    }
}
