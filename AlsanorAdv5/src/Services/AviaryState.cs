/*
 * Json.NET persists this state by serializing private fields under short keys. The public
 * properties are JsonIgnore'd, and each scalar setter calls Assert.InWriteMode before storing.
 * Both collections exist twice: a plain Dictionary and List for JSON, and GameStateDictionary and
 * GameStateList wrappers that code uses. OnDeserialized builds the wrappers from the plain fields,
 * and OnSerializing copies the wrapper contents back before writing. The constructor calls the
 * deserialization hook directly, so a fresh instance gets wrappers over empty collections.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using Alsanor.Adv5.Aviary;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    public class AviaryState
    {
        /// <summary>
        /// The DefaultValue attributes give Json.NET the value to compare against when a
        /// DefaultValueHandling setting is in use.
        /// </summary>
        [DefaultValue(0)]
        [JsonProperty("bird")]
        private int bird;
        [DefaultValue(0)]
        [JsonProperty("seed")]
        private int seed;
        [DefaultValue(BirdPhase.Incubation)]
        [JsonProperty("phase")]
        private BirdPhase phase = BirdPhase.Incubation;
        [DefaultValue(0)]
        [JsonProperty("bar")]
        private int bar;

        /// <summary>
        /// This field exists only for serialization; after loading, reads and writes go through
        /// BirdsCount.
        /// </summary>
        [JsonProperty("birds")]
        private System.Collections.Generic.Dictionary<int, int> birdsCount = new System.Collections.Generic.Dictionary<int, int>();
        [JsonProperty("names")]
        private System.Collections.Generic.List<string> birdsNameList = new System.Collections.Generic.List<string>();

        /// <summary>
        /// Stored as Unix time under "cd_fin". It holds DateTime.MinValue until it is set or
        /// loaded.
        /// </summary>
        [JsonConverter(typeof(UnixDateTimeConverter))]
        [JsonProperty("cd_fin")]
        private DateTime lastCooldownFinished = DateTime.MinValue;

        [DefaultValue(LandmarkVideoAdState.None)]
        [JsonProperty("ad")]
        private LandmarkVideoAdState videoAdState;

        public AviaryState()
        {
            // this call allows us to run the OnDeserialized method below, without loading our state from store's data
            this.OnDeserializedMethod(default(StreamingContext));
        }

        [OnSerializing]
        void OnSerializingMethod(StreamingContext context)
        {
            // Rebuilds the plain field from the wrapper so that the JSON reflects the wrapper's
            // current contents at the moment of serialization.
            birdsCount = BirdsCount.ToDictionary(pair => pair.Key, pair => pair.Value);
            birdsNameList = BirdsNameList.ToList();
        }

        [OnDeserialized]
        void OnDeserializedMethod(StreamingContext streamingContext)
        {
            // Runs after Json.NET has filled the plain fields. It replaces the wrappers the
            // constructor created, so references to the old wrappers taken before loading do not
            // see the loaded data.
            BirdsCount = new GameStateDictionary<int, int>(birdsCount);
            BirdsNameList = new GameStateList<string>(birdsNameList);
        }

        [JsonIgnore]
        public int Bird
        {
            get
            {
                return bird;
            }
            set
            {
                Assert.InWriteMode();
                this.bird = value;
            }
        }

        [JsonIgnore]
        public int Seed
        {
            get
            {
                return this.seed;
            }
            set
            {
                Assert.InWriteMode();
                this.seed = value;
            }
        }

        [JsonIgnore]
        public BirdPhase Phase
        {
            get
            {
                return this.phase;
            }
            set
            {
                Assert.InWriteMode();
                this.phase = value;
            }
        }

        [JsonIgnore]
        public int Bar
        {
            get
            {
                return this.bar;
            }
            set
            {
                Assert.InWriteMode();
                this.bar = value;
            }
        }

        [JsonIgnore]
        public DateTime LastCooldownFinished
        {
            get
            {
                return lastCooldownFinished;
            }
            set
            {
                Assert.InWriteMode();
                this.lastCooldownFinished = value;
            }
        }

        [JsonIgnore]
        public LandmarkVideoAdState VideoAdState
        {
            get
            {
                return this.videoAdState;
            }
            set
            {
                Assert.InWriteMode();
                this.videoAdState = value;
            }
        }

        /// <summary>
        /// Only the deserialization hook reassigns this property; writes to the collection go
        /// through the wrapper type itself rather than through a setter check here.
        /// </summary>
        [JsonIgnore]
        public GameStateDictionary<int, int> BirdsCount { get; private set; }

        [JsonIgnore]
        public GameStateList<string> BirdsNameList { get; private set; }
    }
}
