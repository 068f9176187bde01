/*
 * Keeps the player's per-island progress and moves each island's placed iso items to and from a
 * remote key-value bucket named after that island. IslandState is the serialized root: it holds
 * the current island, the list of uncovered islands and, per island, up to three optional map
 * tooltips, and swaps between plain JSON fields and game-state wrappers around each save and load.
 * IslandStateService needs Init before any member that reads State; it then edits tooltips through
 * GetOrCreateTooltipsState and counts map notifications from that stored data, the scheduler's
 * clock and the player's star total.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;
using Alsanor.Foundation.Json;
using JsonIgnore = Newtonsoft.Json.JsonIgnoreAttribute;
using Alsanor.Services.KeyValueStore;
using static Alsanor.Services.SBS;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Payload written to and read from an island bucket; either constructor leaves IsoItems
    /// non-null, and the enumerable one copies the items into a new list.
    /// </summary>
    public class IslandBucket
    {
        public IslandBucket()
        {
            IsoItems = new List<IsoItemState>();
        }
        
        public IslandBucket(IEnumerable<IsoItemState> isoItems)
        {
            IsoItems = new List<IsoItemState>(isoItems);
        }
        
        [JsonProperty("iso_items"), JsonConverter(typeof(SerialisableListConverter<IsoItemState>))]
        public List<IsoItemState> IsoItems { get; private set; }
    }
    
    /// <summary>
    /// Tooltips stored for one island, each null when not present; GetIslandMapNotificationCount
    /// reads the finished, timer and region entries of every island except the current one.
    /// </summary>
    public class IslandMapTooltipsState
    {
        public IslandMapTooltipsState() {}
        
        [JsonProperty("con_fin")]
        ConstructionTooltipState constructionFinishedTooltip;
        
        [JsonProperty("reg_un")]
        RegionUnlockTooltipState regionUnlockedTooltip;

        [JsonProperty("con_tim")]
        ConstructionTooltipState constructionTimerTooltipState;
        
        [JsonIgnore]
        public ConstructionTooltipState ConstructionFinishedTooltip
        {
            get { return constructionFinishedTooltip; }
            set
            {
                Assert.InWriteMode();
                constructionFinishedTooltip = value;
            }
        }
        
        [JsonIgnore]
        public RegionUnlockTooltipState RegionUnlockedTooltip
        {
            get { return regionUnlockedTooltip; }
            set
            {
                Assert.InWriteMode();
                regionUnlockedTooltip = value;
            }
        }

        [JsonIgnore]
        public ConstructionTooltipState ConstructionTimerTooltipState
        {
            get { return constructionTimerTooltipState; }
            set
            {
                Assert.InWriteMode();
                constructionTimerTooltipState = value;
            }
        }
    }

    /// <summary>
    /// A Vector2 is not written directly: the position travels as the plain x and y fields, copied
    /// out before serializing and copied back after deserializing.
    /// </summary>
    public abstract class IslandMapTooltipState
    {
        public IslandMapTooltipState()
        {
           // Runs the same copy as after loading so a fresh instance's IslandPosition matches its
           // x and y fields.
           OnDeserializedMethod(default(StreamingContext)); 
        }

        [OnSerializing]
        public void OnSerializedMethod(StreamingContext context)
        {
            // Must run before the fields are written, or the saved x and y would lag behind the
            // last IslandPosition assignment.
            x = islandPosition.x;
            y = islandPosition.y;
        }
        [OnDeserialized]
        internal void OnDeserializedMethod(StreamingContext context)
        {
            islandPosition.x = x;
            islandPosition.y = y;
        }

        [JsonProperty("x")]
        float x;
        [JsonProperty("y")]
        float y;
        [JsonIgnore]
        Vector2 islandPosition;

        [JsonProperty("req")]
        int requiredStars;
        
        [JsonIgnore]
        public Vector2 IslandPosition
        {
            get { return islandPosition; }
            set
            {
                Assert.InWriteMode();
                islandPosition = value;
            }
        }
        [JsonIgnore]
        public int RequiredStars
        {
            get { return requiredStars; }
            set
            {
                Assert.InWriteMode();
                requiredStars = value;
            }
        }
    }

    public class RegionUnlockTooltipState : IslandMapTooltipState
    {
        public RegionUnlockTooltipState() {}
    }
    
    public class ConstructionTooltipState : IslandMapTooltipState
    {
        public ConstructionTooltipState() {}

        /// <summary>
        /// Stored as a Unix timestamp through Newtonsoft's UnixDateTimeConverter rather than as a
        /// date string.
        /// </summary>
        [JsonProperty("fin"), JsonConverter(typeof(UnixDateTimeConverter))]
        DateTime finishedAt;

        [JsonProperty("dur")]
        int duration;
        
        [JsonIgnore]
        public DateTime FinishedAt
        {
            get { return finishedAt; }
            set
            {
                Assert.InWriteMode();
                finishedAt = value;
            }
        }
        
        public int Duration
        {
            get { return duration; }
            set
            {
                Assert.InWriteMode();
                duration = value;
            }
        }
    }

    public static class IslandMapTooltipStateExtensions
    {
        /// <summary>
        /// Null-tolerant: a missing tooltip counts as not finished, and a tooltip counts as
        /// finished from the moment the scheduler's UTC time reaches FinishedAt.
        /// </summary>
        public static bool IsConstructionFinished(this ConstructionTooltipState state, IScheduler scheduler)
        {
            return state != null && scheduler.UtcNow >= state.FinishedAt;
        }
    }
    
    public static class IslandsExtensions
    {
        public static Type GetSceneRoot(this IslandId island)
        {
            // The root type is found by name in the default root's namespace, so a matching type
            // must exist for each island number; for an island whose enum value is 2 the name ends
            // in IslandIsometryEnvironmentIsland2Root, and Type.GetType returns null when no such
            // type exists.
            string ns = typeof(Island.IslandIsometryEnvironmentIslandDefaultRoot).Namespace;
            string roomRootTypename = $"{ns}.IslandIsometryEnvironmentIsland{(int) island}Root";
            return Type.GetType(roomRootTypename);
        }

        public static string ToBucketName(this IslandId island)
        {
            // Bucket keys are the same lowercase name as GetName, so Island_1 is stored under the
            // key "island_1".
            return island.GetName();
        }

        public static string GetName(this IslandId island)
        {
            return island.ToString().ToLower();
        }

        public static string ToAssetBundleName(this IslandId island, int version)
        {
            return string.Format(AssetBundleConstants.IslandBackgroundBundlePathFormat,
                version.ToString(), island.GetName());
        }

        public static string ToAssetName(this IslandId island)
        {
            return string.Format("Assets/Islands/{0}/IslandBackground.prefab",
                island.GetName());
        }

        public static string ToLocaKey(this IslandId island)
        {
            return string.Format("islandmap.name.{0}", island.GetName());
        }
    }
    
    /// <summary>
    /// Fields with JsonProperty are what gets saved; the public wrapper properties are what game
    /// code uses, and the serialization callbacks keep the two in step.
    /// </summary>
    public class IslandState
    {
        [JsonProperty("ttips")]
        Dictionary<string, IslandMapTooltipsState> islandMapTooltips = new Dictionary<string, IslandMapTooltipsState>();

        [JsonProperty("uncovered")]
        List<IslandId> uncoveredIslands = new List<IslandId>();
        
        [JsonProperty("id"), DefaultValue(IslandId.Island_1)]
        IslandId currentIsland = IslandId.Island_1;
        
        [JsonIgnore]
        public GameStateDictionary<IslandId, IslandMapTooltipsState> IslandMapTooltips { get; private set; }

        [JsonIgnore]
        public GameStateList<IslandId> UncoveredIslands { get; private set; }
        
        [JsonIgnore]
        public IslandId CurrentIsland
        {
            get { return currentIsland; }
            set
            {
                Assert.InWriteMode();
                currentIsland = value;
            }
        }


        public IslandState()
        {
            // Builds the wrappers from the empty field defaults so a newly created state is usable
            // without ever being loaded.
            OnDeserializedMethod(default(StreamingContext));
        }
        
        [OnSerializing]
        internal void OnSerializingMethod(StreamingContext context)
        {
            // Dictionary keys are written as strings through IslandIdConverter; ToDictionary
            // throws if two islands map to the same string.
            islandMapTooltips = IslandMapTooltips.ToDictionary(
                pair => IslandIdConverter.GetWriteValue(pair.Key),
                pair => pair.Value);
            
            // Refreshes the saved list from the wrapper, since game code only edits the wrapper.
            uncoveredIslands = UncoveredIslands.ToList();
        }
        
        [OnDeserialized]
        internal void OnDeserializedMethod(StreamingContext context)
        {
            // Replaces the wrappers the constructor made with ones built from the loaded fields,
            // turning the string keys back into IslandId values.
            IslandMapTooltips = new GameStateDictionary<IslandId, IslandMapTooltipsState>(
                islandMapTooltips.ToDictionary(pair => IslandIdConverter.GetReadValue(pair.Key),
                    pair => pair.Value));
            UncoveredIslands = new GameStateList<IslandId>(uncoveredIslands);
        }
    }
    
    public class IslandStateService
    {
        /// <summary>
        /// Sent along with the bucket JSON when saving and passed to the serializer, so both carry
        /// the same version number.
        /// </summary>
        const int FormatVersion = 1;
        
        [Inject]
        public FeatureSwitchesConfigService FeatureSwitchesConfigService { private get; set; }
        
        [Inject]
        public IsoItemStateService IsoItemStateService { private get; set; }

        [Inject] 
        public SceneStateService SceneStateService { private get; set; }
     
        [Inject]
        public IScheduler Scheduler { private get; set; }

        public bool IsFeatureAvailable
        {
            get
            {
                // Even with the map switch on, the feature is offered on Island_1 only while the
                // player has at most three iso items whose Id is "300"; for example, four such
                // items on Island_1 give false, while on any other island the count is ignored.
                return FeatureSwitchesConfigService.IsIslandMapEnabled()
                    && (IsoItemStateService.PlayerIsoItems.Count(i => i.Id == "300") <= 3
                        || State.CurrentIsland != IslandId.Island_1);
            }
        }
        
        public IslandState State { get; private set; }
        
        /// <summary>
        /// Must be called first: every other member reads State and fails with a
        /// NullReferenceException while it is null.
        /// </summary>
        public void Init(IslandState islandState)
        {
            State = islandState;
        }
        
        public virtual IEnumerator<SbsWriteResult> SaveToBucket(IEnumerable<IsoItemState> isoItems)
        {
            // Writes to the current island's bucket, so saving just before CurrentIsland changes
            // stores the items under the previous island.
            string bucketKey = State.CurrentIsland.ToBucketName();
            string jsonValue = JSON.Serialize(new IslandBucket(isoItems),
                false, FormatVersion);
            
            // The resolver returns its first argument, so the data given here replaces whatever
            // the second argument carries.
            return Alsanor.Services.SBS.KeyValueStore.WriteJsonToBucket(bucketKey, jsonValue, FormatVersion,
                (data, serverData) => data);
        }
        
        /// <summary>
        /// Can read any island and any user's bucket, not only the current ones.
        /// </summary>
        public virtual IEnumerator<Alsanor.Coroutines.OptionalResult<List<IsoItemState>>> GetIsoItemsFromIsland(IslandId islandToLoad, string sbsUserId)
        {
            return GetFromBucket(islandToLoad, sbsUserId)
                .ContinueWith((response) =>
                {
                    // Missing data and an empty string both give None rather than an empty list,
                    // so callers can tell "nothing saved" apart from a saved empty island.
                    if (response.Data == null || response.Data.Data.IsNullOrEmpty())
                    {
                        return (Alsanor.Coroutines.OptionalResult<List<IsoItemState>>)Alsanor.Coroutines.OptionalResult.None;
                    }
                    IslandBucket islandBucket = JSON.Deserialize<IslandBucket>(response.Data.Data);
                    return Alsanor.Coroutines.OptionalResult.Create(islandBucket.IsoItems);
                });
        }

        public void SetConstructionProgressTooltipData(Vector3 position, DateTime finishedAt, int duration)
        {
            // Tooltips always go to the current island, and the entry is created on first use.
            var state = GetOrCreateTooltipsState(State.CurrentIsland);

            // The Vector3 position converts implicitly to the Vector2 IslandPosition, so its z
            // component is dropped.
            state.ConstructionTimerTooltipState = new ConstructionTooltipState {
                IslandPosition = position,
                FinishedAt = finishedAt,
                Duration = duration};
        }

        public void ClearConstructionProgressTooltipData()
        {
            // Clearing also creates an empty tooltip entry for the island when none existed yet.
            var state = GetOrCreateTooltipsState(State.CurrentIsland);
            
            state.ConstructionTimerTooltipState = null;
        }

        public void SetConstructionFinishedTooltipData(Vector3 position, DateTime finishedAt, int duration)
        {
            var state = GetOrCreateTooltipsState(State.CurrentIsland);
            
            state.ConstructionFinishedTooltip = new ConstructionTooltipState {
                    IslandPosition = position,
                    FinishedAt = finishedAt,
                    Duration = duration};
        }
        
        public void ClearConstructionFinishedTooltipData()
        {
            var state = GetOrCreateTooltipsState(State.CurrentIsland);
            
            state.ConstructionFinishedTooltip = null;
        }
        
        public void SetRegionUnlockTooltipData(Vector3 position, int requiredStars)
        {
            var state = GetOrCreateTooltipsState(State.CurrentIsland);
            
            state.RegionUnlockedTooltip = new RegionUnlockTooltipState {
                IslandPosition = position,
                RequiredStars = requiredStars
            };
        }
        
        public void ClearRegionUnlockTooltipData()
        {
            var state = GetOrCreateTooltipsState(State.CurrentIsland);
            
            state.RegionUnlockedTooltip = null;
        }

        public bool CanSwitchTo(IslandId newIsland)
        {
            if (!FeatureSwitchesConfigService.IsIslandMapEnabled())
            {
                return false;
            }
            // False both when the island map is switched off and when the target is already the
            // current island.
            return !(State.CurrentIsland == newIsland);
        }
        
        public bool IsLocked(IslandId island)
        {
            // Island_1 is never locked, even though it is not necessarily in the uncovered list.
            return island != IslandId.Island_1 && !State.UncoveredIslands.Contains(island);
        }
        
        public void Unlock(IslandId island)
        {
            // Checked first so the uncovered list never holds the same island twice.
            if (!State.UncoveredIslands.Contains(island))
            {
                State.UncoveredIslands.Add(island);
            }
        }
        
        /// <summary>
        /// Lazily adds an empty entry, so every island that has had any tooltip call keeps an entry
        /// in the saved dictionary.
        /// </summary>
        IslandMapTooltipsState GetOrCreateTooltipsState(IslandId island)
        {
            if (State.IslandMapTooltips.TryGetValue(island, out var islandMapTooltipsState))
            {
                return islandMapTooltipsState;
            }
            
            islandMapTooltipsState = new IslandMapTooltipsState();
            State.IslandMapTooltips.Add(island, islandMapTooltipsState);
            return islandMapTooltipsState;
        }

        public int GetIslandMapNotificationCount()
        {
            // Sum of two independent counts taken across all islands except the current one.
            return GetFinishedConstructionsCount() + GetUnlockedRegionsCount();
        }
        
        int GetFinishedConstructionsCount()
        {
            var count = 0;
            // Each other island adds 0 to 2: one for a finished-construction tooltip whose time
            // has passed and one for a timer tooltip whose time has passed, so an island with both
            // elapsed adds 2.
            foreach (var pair in State.IslandMapTooltips)
            {
                // The current island is skipped because its state is already on screen.
                if (pair.Key == State.CurrentIsland)
                {
                    continue;
                }
                
                var tooltipState = pair.Value.ConstructionFinishedTooltip;
                var timerTooltipState = pair.Value.ConstructionTimerTooltipState;
                
                count += tooltipState == null || !tooltipState.IsConstructionFinished(Scheduler) ? 0 : 1;
                count += timerTooltipState == null || !timerTooltipState.IsConstructionFinished(Scheduler) ? 0 : 1;
            }
            return count;
        }

        int GetUnlockedRegionsCount()
        {
            var count = 0;
            foreach (var pair in State.IslandMapTooltips)
            {
                // Locked islands are skipped as well as the current one, so a region tooltip on an
                // island that has not been uncovered adds nothing.
                if (pair.Key == State.CurrentIsland || IsLocked(pair.Key))
                {
                    continue;
                }
                
                var tooltipState = pair.Value.RegionUnlockedTooltip;
                
                // Counts once the star total reaches the requirement; with 12 stars and
                // RequiredStars 10 this adds 1, and with 9 stars it adds 0.
                count += tooltipState == null || SceneStateService.TotalStars < tooltipState.RequiredStars ? 0 : 1;
            }
            return count;
        }
        
        /// <summary>
        /// Virtual and protected so the read can be replaced without touching the parsing in
        /// GetIsoItemsFromIsland.
        /// </summary>
        protected virtual IEnumerator<SbsReadResult> GetFromBucket(IslandId islandToLoad, string sbsUserId)
        {
            var bucketKey = islandToLoad.ToBucketName();
            
            return Alsanor.Services.SBS.KeyValueStore.ReadFromBucket(bucketKey, sbsUserId, 20);
        }
    }
}
