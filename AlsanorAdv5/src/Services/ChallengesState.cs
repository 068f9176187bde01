/*
 * Holds the active challenge's data for JSON serialization with Newtonsoft.Json: private fields
 * carry the short JSON keys, while the public properties are ignored by the serializer and assert
 * write mode before every set. Tasks is a GameStateList built around the serialized tasks list;
 * the wrapper is rebuilt after deserializing and in the constructor, and its contents are written
 * back into the list just before serializing, so changes made through Tasks reach the JSON.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using JetBrains.Annotations;
using Newtonsoft.Json;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    public class ChallengesState
    {
        [JsonProperty("tasks")]
        List<ChallengeTaskState> tasks = new List<ChallengeTaskState>();

        [DefaultValue(0)] [JsonProperty("ch_id")]
        int activeChallengeId;

        [DefaultValue(0)] [JsonProperty("pips_col")]
        int pipsCollected;

        [DefaultValue(0)] [JsonProperty("pips_ovfl")]
        int pipsOverflow;

        [DefaultValue(0)] [JsonProperty("pips_req")]
        int pipsRequired;

        [JsonProperty("reward")]
        RewardConfig rewardConfig;

        /// <summary>
        /// Stored as Unix time; the MinValue default makes the service's CanSkip true from the
        /// start.
        /// </summary>
        [JsonConverter(typeof(UnixDateTimeConverter))] [JsonProperty("skip_timer")]
        DateTime nextSkipTime = DateTime.MinValue;

        public ChallengesState()
        {
            // Runs the deserialization hook by hand so a freshly built state also has a Tasks
            // wrapper, here around the empty list.
            OnDeserializedMethod(new StreamingContext());
        }

        [OnSerializing]
        void OnSerializingMethod(StreamingContext context)
        {
            // Writes the wrapper's current contents back into the field the serializer reads.
            tasks = Tasks.ToList();
        }

        [OnDeserialized]
        void OnDeserializedMethod(StreamingContext streamingContext)
        {
            Tasks = new GameStateList<ChallengeTaskState>(tasks);
        }


        [JsonIgnore]
        public int ActiveChallengeId
        {
            get => activeChallengeId;
            set
            {
                Assert.InWriteMode();
                activeChallengeId = value;
            }
        }

        [JsonIgnore]
        public int PipsCollected
        {
            get => pipsCollected;
            set
            {
                Assert.InWriteMode();
                pipsCollected = value;
            }
        }

        [JsonIgnore]
        public int PipsOverflow
        {
            get => pipsOverflow;
            set
            {
                Assert.InWriteMode();
                pipsOverflow = value;
            }
        }

        [JsonIgnore]
        public int PipsRequired
        {
            get => pipsRequired;
            set
            {
                Assert.InWriteMode();
                pipsRequired = value;
            }
        }

        [JsonIgnore]
        public RewardConfig RewardConfig
        {
            get => rewardConfig;
            set
            {
                Assert.InWriteMode();
                rewardConfig = value;
            }
        }

        [JsonIgnore]
        public DateTime NextSkipTime
        {
            get => nextSkipTime;
            set
            {
                Assert.InWriteMode();
                nextSkipTime = value;
            }
        }

        [JsonIgnore]
        public GameStateList<ChallengeTaskState> Tasks { get; private set; }
    }
}
