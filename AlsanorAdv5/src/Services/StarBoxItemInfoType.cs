using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// A list value of a starbox reward.
    /// </summary>
    [JsonConverter(typeof(RewardInfoTypeConverter))]
    public enum StarBoxItemInfoType
    {
        /// <summary>
        /// There is no None member. Energy is 0, so a default value reads as Energy.
        /// </summary>
        Energy,
        Coins,
        Diamonds,
        CommonMaterial,
        UncommonMaterial,
        RareMaterial,
        Compasses,
        CharacterCard,
        Seasonal,
        Starboost
    }
}
