/*
 * Holds the iso item states, with Add and a Remove that returns a bool. It collects an item's
 * coins and prices an item as a CostConfig for an instant upgrade, the total instant upgrade, or a
 * sale.
 */
using System.Collections.Generic;

namespace Alsanor.Adv5.Services
{
    public interface IIsoItemStateService
    {
        IEnumerable<IsoItemState> IsoItems { get; }

        void Add(IsoItemState isoItem);

        bool Remove(IsoItemState isoItem);

        void CollectCoins(IsoItemState isoItem);

        CostConfig GetInstantUpgradeCost(IsoItemState isoItem);

        CostConfig GetTotalInstantUpgradeCost(IsoItemState isoItem);

        CostConfig GetSellPrice(IsoItemState isoItem);
    }
}
