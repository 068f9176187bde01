using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// A list value of a standard reward. This is a specific jit-generated reward.
    /// </summary>
    [JsonConverter(typeof(RewardTypeConverter))]
    public enum RewardType // Network-Json: [Core], [BackEnd]
    {
        /// <summary>
        /// Invalid is 0, so a default value is never a real reward. Later members count up from 1.
        /// </summary>
        Invalid = 0,
        Currency,
        Material,
        Energy,
        Energyrefill,
        Iso,
        Charactercard,
        Next,
        Starbox,
        Consumable,
        Drink,
        Drinkupgrade,
        Avatar
    }
}
