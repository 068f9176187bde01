/*
 * General time-attack settings; each field's initializer is the value used when its JSON key is
 * absent, so a config without round_duration keeps 60.
 */
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
    public class TimeAttackGeneralConfig
    {
        [JsonProperty("energy_per_gameplay")] public int EnergyPerGameplay = 15;

        [JsonProperty("tries_per_scene")] public int TriesPerScene = 15;

        [JsonProperty("round_duration")] public int RoundDuration = 60;

        [JsonProperty("hint_cooldown")] public int HintCooldown = 15;

        [JsonProperty("urgency_trigger")] public int UrgencyTigger = 5;
    }
}
