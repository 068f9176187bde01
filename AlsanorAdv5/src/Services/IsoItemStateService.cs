using System;
using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// The items on the player's current island. The saved items (the user state's list) are
    /// joined by the static items that every island has and that are built anew at each start
    /// (boat, plane, cargo ship, mailbox, truck and the clouds of unlocked regions), so only
    /// PlayerNonStaticIsoItems are saved. Changes run inside GameStateService.Save.
    /// </summary>
    public class IsoItemStateService
    {
        [Inject] public IsoItemConfigService IsoItemConfigService { private get; set; }
        [Inject] public StaticIsoItemFactory StaticIsoItemFactory { private get; set; }
        [Inject] public SceneStateService SceneStateService { private get; set; }
        [Inject] public IScheduler Scheduler { private get; set; }

        private List<IsoItemState> savedItems;
        private readonly List<IsoItemState> staticItems = new List<IsoItemState>();

        /// <summary>
        /// The saved items followed by the static ones.
        /// </summary>
        public IEnumerable<IsoItemState> PlayerIsoItems
        {
            get { return savedItems.Concat(staticItems); }
        }

        /// <summary>
        /// The items that belong to the saved state.
        /// </summary>
        public IEnumerable<IsoItemState> PlayerNonStaticIsoItems
        {
            get { return savedItems; }
        }

        /// <summary>
        /// The items of the island the player sees, which is the player's own island.
        /// </summary>
        public IEnumerable<IsoItemState> CurrentIsoItems
        {
            get { return PlayerIsoItems; }
        }

        /// <summary>
        /// Takes the saved list (it stays the one that is saved), looks up each item's config, puts
        /// each item's runtime position at its origin and builds the static items of the island.
        /// </summary>
        public void Init(List<IsoItemState> isoItems, IslandId island = IslandId.Island_1)
        {
            savedItems = isoItems;
            foreach (var isoItem in savedItems)
            {
                IsoItemStateHelper.AssignConfigs(isoItem, IsoItemConfigService);
                isoItem.TempPosition = isoItem.Origin;
            }
            CreateStaticItems(island);
        }

        /// <summary>
        /// Adds an item placed on the island; its config is looked up when missing and its placing
        /// time set when unset.
        /// </summary>
        public void Add(IsoItemState isoItem)
        {
            if (isoItem.Config == null)
            {
                IsoItemStateHelper.AssignConfigs(isoItem, IsoItemConfigService);
            }
            if (isoItem.PlacedTime == DateTime.MinValue)
            {
                isoItem.PlacedTime = Scheduler.UtcNow;
            }
            savedItems.Add(isoItem);
        }

        /// <summary>
        /// Removes a saved item (stored or sold); false when the item is not among them.
        /// </summary>
        public bool Remove(IsoItemState isoItem)
        {
            return savedItems.Remove(isoItem);
        }

        /// <summary>
        /// The generated coins were collected now, so generation starts again from zero.
        /// </summary>
        public void CollectCoins(IsoItemState isoItem)
        {
            isoItem.LastCoinsCollect = Scheduler.UtcNow;
        }

        public bool IsUnderConstruction(string isoItemId)
        {
            return savedItems.Any(isoItem => isoItem.Id == isoItemId && isoItem.IsUpgradeInProgress);
        }

        /// <summary>
        /// A landmark the player has just unlocked and not touched yet: level 1, no dots, no
        /// upgrade running, and its unlock requirement met.
        /// </summary>
        public OptionalResult<IsoItemState> GetNewUnlockedLandmark()
        {
            var landmark = savedItems.FirstOrDefault(isoItem =>
                isoItem.Config != null &&
                isoItem.Config.Category == IsoItemCategory.Landmark &&
                isoItem.Level == 1 &&
                isoItem.LevelDotProgress == 0 &&
                !isoItem.IsUpgradeInProgress &&
                SceneStateService.IsIsoItemUnlocked(isoItem.Config));
            return landmark != null ? OptionalResult.Create(landmark) : OptionalResult<IsoItemState>.None;
        }

        /// <summary>
        /// The items of the other island replace the current ones in the saved list, and the
        /// island's static items are built.
        /// </summary>
        public void SwitchToOtherIsland(IslandId island, List<IsoItemState> isoItems)
        {
            savedItems.Clear();
            foreach (var isoItem in isoItems)
            {
                if (isoItem.Config == null)
                {
                    IsoItemStateHelper.AssignConfigs(isoItem, IsoItemConfigService);
                }
                savedItems.Add(isoItem);
            }
            CreateStaticItems(island);
        }

        private void CreateStaticItems(IslandId island)
        {
            staticItems.Clear();
            staticItems.Add(StaticIsoItemFactory.CreateBoatItem());
            staticItems.Add(StaticIsoItemFactory.CreatePlaneItem());
            staticItems.Add(StaticIsoItemFactory.CreateCargoShipItem(island));
            staticItems.Add(StaticIsoItemFactory.CreateMailboxItem());
            staticItems.Add(StaticIsoItemFactory.CreateDailyLoginBonusItem());
            staticItems.AddRange(StaticIsoItemFactory.CreateUnlockedRegions(savedItems));
        }
    }
}
