using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// Connectable items (fences, paths) look different by which sides touch an item of the same
    /// kind. After an item was placed, moved or removed at origin, it and the connectable items
    /// beside that place get the sprite of their connected sides: bit 1 north-west, bit 2
    /// north-east, bit 3 south-east, bit 4 south-west; bit 0 alone for an item without neighbours.
    /// </summary>
    public class UpdateConnectedNeighboursCommand : ICommand
    {
        private static readonly IntVector[] Sides =
        {
            IntVector.NorthWest, IntVector.NorthEast, IntVector.SouthEast, IntVector.SouthWest
        };

        private readonly IsoItemState isoItem;
        private readonly IntVector origin;

        [Inject] public GridMap GridMap { private get; set; }
        [Inject] public IsoItemViewControllerService IsoItemViewControllerService { private get; set; }
        [Inject] public IsoItemSpriteRegistry IsoItemSpriteRegistry { private get; set; }

        public UpdateConnectedNeighboursCommand(IsoItemState isoItem, IntVector origin)
        {
            this.isoItem = isoItem;
            this.origin = origin;
        }

        public void Execute()
        {
            if (isoItem == null || isoItem.Config == null || !isoItem.Config.Behaviour.IsConnectable)
            {
                return;
            }

            var toUpdate = new List<IsoItemState>();
            if (ReferenceEquals(GridMap.IsoItemAt(origin), isoItem))
            {
                toUpdate.Add(isoItem);
            }
            foreach (var side in Sides)
            {
                var neighbour = GridMap.IsoItemAt(origin + side);
                if (IsConnectedKind(neighbour) && !toUpdate.Contains(neighbour))
                {
                    toUpdate.Add(neighbour);
                }
            }

            foreach (var item in toUpdate)
            {
                var viewController = IsoItemViewControllerService.GetViewController(item);
                var sprite = IsoItemSpriteRegistry.GetConnectable(item.Config, GetMask(item));
                if (viewController != null && sprite != null)
                {
                    viewController.SetSprite(sprite);
                }
            }
        }

        /// <summary>
        /// The connected sides of an item at its origin.
        /// </summary>
        public int GetMask(IsoItemState item)
        {
            var mask = 0;
            for (var i = 0; i < Sides.Length; i++)
            {
                var neighbour = GridMap.IsoItemAt(item.Origin + Sides[i]);
                if (neighbour != null && neighbour != item && neighbour.Id == item.Id)
                {
                    mask |= 1 << (i + 1);
                }
            }
            return mask == 0 ? 1 : mask;
        }

        private bool IsConnectedKind(IsoItemState other)
        {
            return other != null && other != isoItem && other.Id == isoItem.Id;
        }
    }
}
