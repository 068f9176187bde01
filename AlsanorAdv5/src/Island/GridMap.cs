using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// Which item takes each tile of the island's grid (Grid.Tiles). An item of size n takes the
    /// n by n tiles from its origin up, the static items (boat, plane, cargo ship, mailbox) too, so
    /// a tap finds them; ground tiles and the clouds of unlocked regions take no tile. Decides
    /// where an item fits.
    /// </summary>
    public class GridMap
    {
        public const string UnlockedRegionId = "unlocked_region";
        public const string SubregionId = "301";

        private readonly GridMapLookup lookup = new GridMapLookup();
        private readonly HashSet<IsoItemState> placed = new HashSet<IsoItemState>();

        [Inject] public IsoItemStateService IsoItemStateService { private get; set; }

        public int TotalIslandSpace { get; private set; }

        public int TilesOccupiedByAllItems
        {
            get { return placed.Sum(Area); }
        }

        public int TilesOccupiedByClouds
        {
            get { return TilesOccupiedBy(IsoItemCategory.Region); }
        }

        public int TilesOccupiedByShrubs
        {
            get { return TilesOccupiedBy(IsoItemCategory.Shrub); }
        }

        public int TilesOccupiedByObstacles
        {
            get { return TilesOccupiedBy(IsoItemCategory.Obstacle); }
        }

        public int TotalFreeSpace
        {
            get { return TotalIslandSpace - TilesOccupiedByAllItems; }
        }

        /// <summary>
        /// Every tile of the grid, empty, then the player's current items on their origins.
        /// </summary>
        public void Init()
        {
            Init(IsoItemStateService.CurrentIsoItems);
        }

        public void Init(IEnumerable<IsoItemState> isoItems)
        {
            lookup.Clear();
            placed.Clear();
            for (var x = 0; x < Grid.Tiles.X; x++)
            {
                for (var y = 0; y < Grid.Tiles.Y; y++)
                {
                    lookup.CreatePosition(x, y);
                }
            }
            TotalIslandSpace = Grid.Tiles.X * Grid.Tiles.Y;

            foreach (var isoItem in isoItems)
            {
                Place(isoItem);
            }
        }

        /// <summary>
        /// True when every tile of size by size from position is on the grid and free, or taken by
        /// ignore (the item being moved).
        /// </summary>
        public bool CanPlace(IntVector position, int size, IsoItemState ignore)
        {
            for (var x = position.X; x < position.X + size; x++)
            {
                for (var y = position.Y; y < position.Y + size; y++)
                {
                    if (!lookup.ContainsPosition(x, y))
                    {
                        return false;
                    }
                    var other = lookup[x, y];
                    if (other != null && !ReferenceEquals(other, ignore))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Marks the item's tiles at its origin; an item that takes no tile is left out.
        /// </summary>
        public void Place(IsoItemState isoItem)
        {
            if (!TakesTiles(isoItem))
            {
                return;
            }
            Remove(isoItem);
            SetTiles(isoItem, isoItem.Origin, isoItem);
            placed.Add(isoItem);
        }

        /// <summary>
        /// Frees the item's tiles; nothing happens when the item is not on the grid.
        /// </summary>
        public void Remove(IsoItemState isoItem)
        {
            if (isoItem == null || !placed.Remove(isoItem))
            {
                return;
            }
            SetTiles(isoItem, isoItem.Origin, null);
        }

        /// <summary>
        /// Puts the item on its new origin (the caller checked CanPlace).
        /// </summary>
        public void MoveTo(IsoItemState isoItem, IntVector position)
        {
            Remove(isoItem);
            isoItem.Origin = position;
            isoItem.TempPosition = position;
            Place(isoItem);
        }

        public IsoItemState IsoItemAt(IntVector position)
        {
            return lookup[position.X, position.Y];
        }

        /// <summary>
        /// The origin next to origin in direction, one item size away, where the next item of a
        /// row goes.
        /// </summary>
        public IntVector GetConnectedPosition(string isoItemId, IntVector origin, IntVector direction, int size)
        {
            var step = Mathf.Max(size, 1);
            return origin + direction * step;
        }

        /// <summary>
        /// The free origin for an item of that size nearest to position, searched ring by ring.
        /// </summary>
        public OptionalResult<IntVector> FindFreeSpace(IntVector position, int size)
        {
            foreach (var candidate in Rings(position))
            {
                if (CanPlace(candidate, size, null))
                {
                    return OptionalResult.Create(candidate);
                }
            }
            return OptionalResult<IntVector>.None;
        }

        /// <summary>
        /// The free origin nearest to origin, preferring one the camera shows inside viewPort;
        /// origin itself when the island is full.
        /// </summary>
        public IntVector FindIsoItemPosition(IsoItemConfig config, IntVector origin, Rect viewPort, Camera camera)
        {
            IntVector? firstFree = null;
            foreach (var candidate in Rings(origin))
            {
                if (!CanPlace(candidate, config.Size, null))
                {
                    continue;
                }
                if (camera == null || viewPort.width <= 0 || Grid.IsInViewPort(candidate, viewPort, camera))
                {
                    return candidate;
                }
                if (firstFree == null)
                {
                    firstFree = candidate;
                }
            }
            return firstFree ?? origin;
        }

        /// <summary>
        /// True when no side of the region touches open land: every tile next to it is another
        /// locked region or off the grid, so it can't be unlocked yet.
        /// </summary>
        public bool IsRegionSurrounded(IsoItemState region)
        {
            foreach (var neighbour in Neighbours(region))
            {
                if (!lookup.ContainsPosition(neighbour.X, neighbour.Y))
                {
                    continue;
                }
                var other = lookup[neighbour.X, neighbour.Y];
                if (other == null || other.Config == null || other.Config.Category != IsoItemCategory.Region)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The subregions that share a side with the item.
        /// </summary>
        public List<IsoItemState> FindAdjacentSubregions(IsoItemState isoItem)
        {
            var result = new List<IsoItemState>();
            foreach (var neighbour in Neighbours(isoItem))
            {
                var other = lookup[neighbour.X, neighbour.Y];
                if (other != null && other != isoItem && other.Id == SubregionId && !result.Contains(other))
                {
                    result.Add(other);
                }
            }
            return result;
        }

        private IEnumerable<IntVector> Neighbours(IsoItemState isoItem)
        {
            var size = isoItem.Config != null ? isoItem.Config.Size : 1;
            for (var i = 0; i < size; i++)
            {
                yield return new IntVector(isoItem.Origin.X - 1, isoItem.Origin.Y + i);
                yield return new IntVector(isoItem.Origin.X + size, isoItem.Origin.Y + i);
                yield return new IntVector(isoItem.Origin.X + i, isoItem.Origin.Y - 1);
                yield return new IntVector(isoItem.Origin.X + i, isoItem.Origin.Y + size);
            }
        }

        /// <summary>
        /// The grid's positions by growing distance from center (center first).
        /// </summary>
        private static IEnumerable<IntVector> Rings(IntVector center)
        {
            var maxRadius = Mathf.Max(Grid.Tiles.X, Grid.Tiles.Y);
            yield return center;
            for (var radius = 1; radius <= maxRadius; radius++)
            {
                for (var dx = -radius; dx <= radius; dx++)
                {
                    for (var dy = -radius; dy <= radius; dy++)
                    {
                        if (Mathf.Abs(dx) == radius || Mathf.Abs(dy) == radius)
                        {
                            yield return new IntVector(center.X + dx, center.Y + dy);
                        }
                    }
                }
            }
        }

        private static bool TakesTiles(IsoItemState isoItem)
        {
            return isoItem != null &&
                   isoItem.Config != null &&
                   isoItem.Config.Category != IsoItemCategory.Ground &&
                   isoItem.Id != UnlockedRegionId;
        }

        private void SetTiles(IsoItemState isoItem, IntVector origin, IsoItemState value)
        {
            var size = isoItem.Config.Size;
            for (var x = origin.X; x < origin.X + size; x++)
            {
                for (var y = origin.Y; y < origin.Y + size; y++)
                {
                    if (!lookup.ContainsPosition(x, y))
                    {
                        continue;
                    }
                    // Only the tiles this item holds are freed, never another item's.
                    if (value != null || ReferenceEquals(lookup[x, y], isoItem))
                    {
                        lookup[x, y] = value;
                    }
                }
            }
        }

        private int TilesOccupiedBy(IsoItemCategory category)
        {
            return placed.Where(isoItem => isoItem.Config.Category == category).Sum(Area);
        }

        private static int Area(IsoItemState isoItem)
        {
            return isoItem.Config.Size * isoItem.Config.Size;
        }
    }
}
