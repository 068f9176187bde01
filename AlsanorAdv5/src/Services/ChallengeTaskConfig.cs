/*
 * One challenge task from JSON, with unlock conditions and a requirement list per difficulty.
 */
using System.ComponentModel;
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
    public class ChallengeTaskConfig
    {
        public class UnlockConfig
        {
            [JsonProperty("stars")]
            public int Stars;

            [JsonProperty("eoc")]
            public int EndOfContent;

            [DefaultValue(0)]
            [JsonProperty("photo_cards")]
            public int PhotoCardsDrop;
        }

        [JsonProperty("id")]
        public int Id;

        /// <summary>
        /// GetTaskRequirement indexes this by the integer value of ChallengeTaskDifficulty, so it
        /// needs one entry per difficulty in enum order. The empty default has no valid index.
        /// </summary>
        [JsonProperty("req")]
        public int[] Requirements = new int[0];
        
        [JsonProperty("unlock")]
        public UnlockConfig Unlock = new UnlockConfig();
    }
}
