/*
 * Keeps stored iso items in three buckets (Default, Inbox, InboxSeasonal) and caches a flower
 * total for each bucket. Each bucket is a slot list in the saved StorageState plus an id-keyed
 * dictionary over the same slot objects. Init must run first, since it builds the dictionaries and
 * flower totals from the saved lists. Adds, removes and moves change list, dictionary and flower
 * total together so they stay in step. Visible storage is Inbox followed by Default, and
 * InboxSeasonal stays out of the visible counts and lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Services
{
    public class StorageStateService
    {
        public enum BucketType
        {
            Default,
            Inbox,
            InboxSeasonal
        }

        [Inject] public ConstantsConfigService ConstantsConfigService { private get; set; }
        [Inject] public SceneStateService SceneStateService { private get; set; }
        [Inject] public TutorialStateService TutorialStateService { private get; set; }
        [Inject] public IsoItemConfigService IsoItemConfigService { private get; set; }
        [Inject] public FlowerStateService FlowerStateService { private get; set; }
        [Inject] public InjectionService InjectionService { private get; set; }
        /// <summary>
        /// Set only by Add(IsoItemState); the config overload and bucket moves leave it unchanged.
        /// </summary>
        public IntVector LastAddedIsoItemOrigin { get; private set; }

        private StorageState storageState;

        /// <summary>
        /// Maps item id to its slot in storageState.Slots; the slot objects are shared with the
        /// list, so changing Amount through either updates both.
        /// </summary>
        private Dictionary<string, StorageSlotState> storageSlotLookup;

        // lookup tables for fast insertion/removal of inbox slots based on iso item id. 
        // we need this because we dont know which slot is potentially contained in storage already
        // because insertion of iso items can happen by an array of reasons (e.G. craft or purchase).
        private Dictionary<string, StorageSlotState> inboxLookup;
        private Dictionary<string, StorageSlotState> inboxSeasonalsLookup;

        // Stores flower count of stored items per bucket
        private Dictionary<BucketType, int> storedFlowerCount;


        /// <summary>
        /// ToDictionary throws if a saved list holds the same id twice; InternalAdd then keeps at
        /// most one slot per id in each bucket.
        /// </summary>
        public void Init(StorageState storageState)
        {
            this.storageState = storageState;

            storageSlotLookup = storageState.Slots.ToDictionary(slot => slot.Id, slot => slot);
            inboxLookup = storageState.Inbox.ToDictionary(slot => slot.Id, slot => slot);
            inboxSeasonalsLookup = storageState.InboxSeasonals.ToDictionary(slot => slot.Id, slot => slot);
            // Must come after the lookups are built, since the flower totals are computed from
            // their values.
            storedFlowerCount = CalculateStoredFlowers();
        }

        public bool HasReachedUnlockChapter()
        {
            return ConstantsConfigService.StorageConstantsConfig.UnlockChapter <= SceneStateService.GetLatestChapterNumber();
        }

        public bool IsStorageEnabled()
        {
            return TutorialStateService.HasSeenStorageTutorial() && HasReachedUnlockChapter();
        }

        public bool CanOpenStorage()
        {
            // Items in Inbox or Default keep storage openable even when IsStorageEnabled is false;
            // InboxSeasonal items do not.
            return AnyStoredIsoItems(BucketType.Inbox) ||
                   AnyStoredIsoItems(BucketType.Default) ||
                   IsStorageEnabled();
        }

        /// <summary>
        /// Returns the amount of iso items in the storage given a filter condition
        /// </summary>
        /// <param name="selector">Filter function providing the iso item id as first argument 
        /// and returns true if the iso item should be counted and false if it should be omitted</param>
        public int GetVisibleStorageSlotsCount(Func<string, bool, bool> selector = null)
        {
            // The second selector argument tells whether the slot comes from the Inbox bucket.
            // Slots are counted, not item amounts, and InboxSeasonal is left out.
            Func<string, bool> defaultSelector = null;
            Func<string, bool> inboxSelector = null;
            if(selector != null) {
                defaultSelector = (isoItemId => selector(isoItemId, false));
                inboxSelector = (isoItemId => selector(isoItemId, true));
            }
            return GetBucketCount(BucketType.Default, defaultSelector) + 
                   GetBucketCount(BucketType.Inbox, inboxSelector);
        }

        /// <summary>
        /// Returns the item's position in the visible list, where Inbox slots come first and
        /// Default slots follow, counting only slots that pass selector. Example: two visible Inbox
        /// slots and Default [a, b, c]; for b from Default the loop counts a (1) and then adds 2
        /// for the Inbox, giving 3. If the id is not found, the result is the count of every
        /// passing slot in the bucket.
        /// </summary>
        public int FindVisibleStorageSlotsIndex(string isoItemId, bool isFromInbox, Func<string, bool, bool> selector = null)
        {
            var bucket = GetStorageBucket(isFromInbox ? BucketType.Inbox : BucketType.Default);
            
            Func<string, bool> affectedSelector = null;
            // Inbox slots are asked with true, matching their bucket, when they are counted ahead
            // of a Default item.
            if(selector != null) { affectedSelector = id => selector(id, true); }

            var unaffectedCount = 0;
            foreach (var slot in bucket)
            {
                if(selector != null && !selector(slot.Id, isFromInbox)) continue;
                if(slot.Id == isoItemId) { break; }
                ++unaffectedCount;
            }

            // Only Default items are shifted by the Inbox slots that precede them.
            if(!isFromInbox) { unaffectedCount+=GetBucketCount(BucketType.Inbox, affectedSelector); }

            return unaffectedCount;
        }

        public virtual void Add(IsoItemState isoItemState, int amount = 1, bool sortToTop = true, BucketType bucket = BucketType.Default)
        {
            // Non-storable items throw before any state changes.
            if(!isoItemState.IsStorable()) { throw new Exception($"Trying to add iso item state which is not storable: {isoItemState.Id} ({isoItemState.Config.Category})");}
            LastAddedIsoItemOrigin = isoItemState.Origin;
            InternalAdd(isoItemState.Id, amount, sortToTop, bucket);
        }

        public virtual void Add(IsoItemConfig isoItemConfig, int amount = 1, bool sortToTop = true, BucketType bucket = BucketType.Default)
        {
            if(!isoItemConfig.IsStorable()) { throw new Exception($"Trying to add iso item config which is not storable: {isoItemConfig.Id} ({isoItemConfig.Category})");}
            InternalAdd(isoItemConfig.Id, amount, sortToTop, bucket);
        }

        public void Remove(string isoItemId, int amount = 1, BucketType bucket = BucketType.Default)
        {
            var lookup = GetLookupTable(bucket);
            // Unknown ids throw rather than being ignored.
            var exists = lookup.TryGetValue(isoItemId, out var slot);
            if (!exists) { throw new Exception($"Trying to remove item '{isoItemId}' which is not contained in bucket '{bucket}'");}

            // The flower change is taken from the slot before and after the subtraction, and
            // amounts below zero count as zero flowers. Example: 3 items at 2 flowers each,
            // removing 5 leaves -2, so the change is 0 - 6 = -6.
            var flowerCountBefore = GetSlotFlowerCount(slot);
            slot.Amount -= amount;
            var flowerCountAfter = GetSlotFlowerCount(slot);

            // A slot at or below zero leaves both the dictionary and the list, so neither keeps an
            // empty slot.
            if (slot.Amount <= 0)
            {
                lookup.Remove(slot.Id);
                GetStorageBucket(bucket).Remove(slot);
            }

            UpdateFlowerCount(bucket, flowerCountAfter - flowerCountBefore);
        }

        public virtual int GetStoredIsoItemAmount(string isoItemId, BucketType bucket = BucketType.Default)
        {
            return GetLookupTable(bucket).MapValueOrDefault(isoItemId, isoItem => isoItem.Amount);
        }

        public int GetStoredAndAwaitingIsoItemAmount(string isoItemId)
        {
            return storageSlotLookup.MapValueOrDefault(isoItemId, isoItem => isoItem.Amount) +
                   inboxLookup.MapValueOrDefault(isoItemId, isoItem => isoItem.Amount) +
                   inboxSeasonalsLookup.MapValueOrDefault(isoItemId, isoItem => isoItem.Amount);
        }

        public bool AnyStoredIsoItems(BucketType bucket = BucketType.Default)
        {
            return GetStorageBucket(bucket).Any();
        }

        public void MoveStorageBucket(BucketType from, BucketType to, bool sortToTop = false)
        {
            var bucket = GetStorageBucket(from);
            foreach (var slot in bucket)
            {
                // Items merge into existing slots of the target bucket and raise its flower total;
                // the source total is lowered in one step after the loop.
                InternalAdd(slot.Id, slot.Amount, sortToTop, to);
                
                // handle inbox seasonals to inbox event tracking
                if(from == BucketType.InboxSeasonal && to == BucketType.Inbox)
                {
                    var isoItemConfig = IsoItemConfigService.GetConfig(slot.Id);
                    if (isoItemConfig.HasValue)
                    {
                        // Tracking is sent only for moves from InboxSeasonal to Inbox, and only
                        // for ids that have a config.
                        InjectionService.Inject(new Island.TrackStoreIsoItemCommand(isoItemConfig.Value, "none", "by_season")).Execute();
                    }
                }
            }

            UpdateFlowerCount(from, -CalculateFlowersInBucket(bucket));
            
            // The source lookup is cleared along with the list, so no ids stay in it.
            bucket.Clear();
            GetLookupTable(from).Clear();
        }

        public List<StorageSlotState> GetStoredStatesWithInbox(Func<StorageSlotState, bool> predicate = null)
        {
            var inbox = storageState.Inbox;
            // These flags are written onto the shared slot objects, so they stay on the slots
            // after the call.
            foreach (var slot in inbox) { slot.IsStorageListInbox = true; }

            var slots = storageState.Slots;
            foreach (var slot in slots) { slot.IsStorageListInbox = false; }

            // Inbox slots come first, the same order FindVisibleStorageSlotsIndex counts in.
            return predicate != null 
                ? inbox.Concat(slots).Where(predicate).ToList() 
                : inbox.Concat(slots).ToList();
        }

        public int GetVisibleStorageFlowerCount()
        {
            // Read from the cached totals; InboxSeasonal flowers are left out.
            return storedFlowerCount.GetValueOrDefault(BucketType.Default) +
                   storedFlowerCount.GetValueOrDefault(BucketType.Inbox);
        }

        public bool IsLockedByStoredItems(SceneConfig sceneConfig)
        {
            var currentFlowerCount = FlowerStateService.GetCurrentFlowers();
            var storedFlowerCount = GetVisibleStorageFlowerCount();

            var potentialFlowerCount = currentFlowerCount + storedFlowerCount;
            var sceneUnlockRequirement = sceneConfig.Unlock.Flowers;

            // True when stored items would reach the scene's flower requirement but current
            // flowers alone do not. Example: 8 current, 5 stored, requirement 10 gives 13 >= 10
            // and 8 < 10, so true.
            return potentialFlowerCount >= sceneUnlockRequirement && currentFlowerCount < sceneUnlockRequirement;
        }

        public void SeeNewItems(Action onUnseenCallback)
        {
            // The callback runs once per unseen state; the flag is reset afterwards, so a second
            // call does nothing until InternalAdd sets it again.
            if (storageState.HasUnseenInboxItems)
            {
                onUnseenCallback.SafeInvoke();
                storageState.HasUnseenInboxItems = false;
            }
        }

        /// <summary>
        /// Sums item amounts across slots, unlike GetBucketCount, which counts slots.
        /// </summary>
        public int GetBucketAmount(BucketType bucket)
        {
            var result = 0;
            foreach (var slot in GetStorageBucket(bucket))
            {
                result += slot.Amount;
            }
            return result;
        }

        private void AddSlot(StorageSlotState slot, BucketType bucket)
        {
            // New slots always go to index 0, so the newest item comes first in the list.
            GetStorageBucket(bucket).Insert(0, slot);
            GetLookupTable(bucket).Add(slot.Id, slot);
        }

        private void SortSlotToTop(StorageSlotState slot, BucketType bucket)
        {
            var storageSlot = GetStorageBucket(bucket);
            // Remove then Insert moves an existing slot to the front without changing the list
            // length.
            storageSlot.Remove(slot);
            storageSlot.Insert(0, slot);
        }

        private Dictionary<string, StorageSlotState> GetLookupTable(BucketType bucket)
        {
            switch (bucket)
            {
                case BucketType.Inbox:
                    return inboxLookup;
                case BucketType.InboxSeasonal:
                    return inboxSeasonalsLookup;
                case BucketType.Default:
                    return storageSlotLookup;
                default:
                    throw new Exception($"Lookup table '{bucket}' could not be found!");
            }
        }

        private GameStateList<StorageSlotState> GetStorageBucket(BucketType bucket)
        {
            switch (bucket)
            {
                case BucketType.Inbox:
                    return storageState.Inbox;
                case BucketType.InboxSeasonal:
                    return storageState.InboxSeasonals;
                case BucketType.Default:
                    return storageState.Slots;
                default:
                    throw new Exception($"Bucket '{bucket}' could not be found!");
            }
        }

        private int GetBucketCount(BucketType bucket, Func<string, bool> selector = null)
        {
            var storageBucket = GetStorageBucket(bucket);
            if (selector == null) { return storageBucket.Count; }

            var count = 0;
            foreach (var slot in storageBucket)
            {
                if (selector(slot.Id)) { count++; }
            }
            return count;
        }

        private Dictionary<BucketType, int> CalculateStoredFlowers()
        {
            var flowerCount = new Dictionary<BucketType, int>();
            // Every BucketType value needs a lookup table, or GetLookupTable throws here during
            // Init.
            foreach (BucketType bucketType in System.Enum.GetValues(typeof(BucketType)))
            {
                flowerCount[bucketType] = CalculateFlowersInBucket(GetLookupTable(bucketType).Values);
            }
            return flowerCount;
        }

        private int CalculateFlowersInBucket(IEnumerable<StorageSlotState> bucket)
        {
            var flowerCount = 0;
            foreach (var slot in bucket)
            {
                flowerCount += GetSlotFlowerCount(slot);
            }
            return flowerCount;
        }

        private void InternalAdd(string isoItemId, int amount, bool sortToTop, BucketType bucket)
        {
            var lookup = GetLookupTable(bucket);
            // A new id gets a zero-amount slot at the top; an existing slot moves up only when
            // sortToTop is set.
            if (!lookup.TryGetValue(isoItemId, out var slot))
            {
                slot = new StorageSlotState
                {
                    Id = isoItemId,
                    Amount = 0
                };
                AddSlot(slot, bucket);
            }
            else if (sortToTop)
            {
                SortSlotToTop(slot, bucket);
            }

            slot.Amount += amount;

            // The flower total grows by the added amount only, not by the whole slot; negative
            // amounts add nothing.
            UpdateFlowerCount(bucket, GetItemFlowerCount(isoItemId, amount));
            // Set to true by an add to Inbox and to false by an add to any other bucket.
            storageState.HasUnseenInboxItems = bucket == BucketType.Inbox;
        }

        private void UpdateFlowerCount(BucketType bucketType, int flowerDelta)
        {
            storedFlowerCount[bucketType] = storedFlowerCount.GetValueOrDefault(bucketType) + flowerDelta;
        }

        private int GetSlotFlowerCount(StorageSlotState slotState)
        {
            return GetItemFlowerCount(slotState.Id, slotState.Amount);
        }

        private int GetItemFlowerCount(string isoItemId, int amount)
        {
            var optionalConfig = IsoItemConfigService.GetConfig(isoItemId);
            // Items without a config count zero flowers, and amounts below zero are clamped to
            // zero before multiplying.
            return !optionalConfig.HasValue ? 0 : optionalConfig.Value.GetFlowersAddedOnConstruction() * Mathf.Max(0, amount);
        }

    }
}
