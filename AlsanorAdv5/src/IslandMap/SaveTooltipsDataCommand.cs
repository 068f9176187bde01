/*
 * Rebuilds the tooltip data stored on the island state inside one game state save. All three
 * tooltip slots are cleared first. The region unlock slot is then filled for the unlockable region
 * needing the fewest stars, but only if its cost can be afforded. Last, the construction-finished
 * and construction-progress slots are filled from items ready to be finished and items still under
 * construction. Each stored position is the view center of the chosen item.
 */
using System;
using System.Linq;
using NLog;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.IslandMap;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Core;
using UnityEngine;

namespace Alsanor.Adv5.IslandMap
{
	public class SaveTooltipsDataCommand : ICommand
	{
		private readonly Log Log = Log.Logger<SaveTooltipsDataCommand>();

		public SaveTooltipsDataCommand() {}

		[Inject]
		public IsoItemStateService IsoItemStateService
		{
			private get;
			set;
		}

		[Inject]
		public IslandStateService IslandStateService
		{
			private get;
			set;
		}

		[Inject]
		public IsoItemViewControllerService IsoItemViewControllerService
		{
			private get;
			set;
		}

		[Inject]
		public RegionConfigService RegionConfigService
		{
			private get;
			set;
		}

		[Inject]
		public IGameStateService GameStateService
		{
			private get;
			set;
		}

		[Inject]
		public IScheduler Scheduler
		{
			private get;
			set;
		}

		[Inject]
		public CurrencyStateService CurrencyStateService
		{
			private get;
			set;
		}

		public void Execute()
		{
			Log.Debug("Saving tooltips data for island {0}", IslandStateService.State.CurrentIsland);
			// Clearing runs first inside the save callback, so any slot with no matching item ends
			// up empty rather than keeping older data.
			GameStateService.Save(() =>
			                            {
				                            ClearTooltipData();
				                            SaveRegionUnlockTooltipData();
				                            SaveConstructionTooltipsData();
			                            });
		}

		private void SaveConstructionTooltipsData()
		{
			// Ordered by LastUpgradeFinished, smallest first, so index 0 is the earliest and index
			// 1 the next.
			var itemsUnderConstruction = IsoItemStateService.CurrentIsoItems
			                                                .FindUnderConstruction(Scheduler.UtcNow)
			                                                .OrderBy(item => item.LastUpgradeFinished)
			                                                .ToList();

			var firstItemUnderConstruction = itemsUnderConstruction.FirstOrDefault();
			var secondItemUnderConstruction = itemsUnderConstruction.ElementAtOrDefault(1);

			var itemReadyToBeFinished = IsoItemStateService.CurrentIsoItems
			                                               .FindReadyToBeFinished(Scheduler.UtcNow).FirstOrDefault();

			if (itemReadyToBeFinished != null) //Available building finished tooltip has precedence
			{
				SaveConstructionTooltipData(itemReadyToBeFinished, IslandStateService.SetConstructionFinishedTooltipData);

				// The finished slot is already taken, so the earliest construction goes to the
				// progress slot and the second one is not used.
				if (firstItemUnderConstruction != null)
				{
					SaveConstructionTooltipData(firstItemUnderConstruction, IslandStateService.SetConstructionProgressTooltipData);
				}
			}
			else if (firstItemUnderConstruction != null)
			{
				// With nothing ready, the earliest construction takes the finished slot and the
				// second the progress slot. For example, items ordered A, B, C store A and B, and
				// C gets no tooltip.
				SaveConstructionTooltipData(firstItemUnderConstruction, IslandStateService.SetConstructionFinishedTooltipData);
				if (secondItemUnderConstruction != null)
				{
					SaveConstructionTooltipData(secondItemUnderConstruction, IslandStateService.SetConstructionProgressTooltipData);
				}
			}
		}

		/// <summary>
		/// Passes the item's view center, LastUpgradeFinished and upgrade duration to the given
		/// IslandStateService setter, which decides the slot.
		/// </summary>
		private void SaveConstructionTooltipData(IsoItemState itemState, Action<Vector3, DateTime, int> saveAction)
		{
			var islandPosition = GetIslandPosition(itemState);
			saveAction(islandPosition, itemState.LastUpgradeFinished, itemState.GetUpgradeDuration());
		}

		private Vector3 GetIslandPosition(IsoItemState itemState)
		{
			return IsoItemViewControllerService.GetViewController(itemState).GetViewCenterPosition();
		}

		private void SaveRegionUnlockTooltipData()
		{
			// Each unlockable region item is paired with the required stars and cost from the
			// region config at its Origin. The lowest star requirement wins, and ties keep the
			// first found, since OrderBy is stable.
			var itemRequirementForUnlockingRegions = IsoItemStateService.CurrentIsoItems.FindUnlockableRegions(RegionConfigService)                                                       .Select(item => new RegionRequirementLookup(item, RegionConfigService.ConfigAt(item.Origin).RequiredStars, RegionConfigService.ConfigAt(item.Origin).Cost))
			                                                       .OrderBy(itemRequirement => itemRequirement.RequiredStars)
			                                                       .FirstOrDefault();

			if (itemRequirementForUnlockingRegions != null)
			{
				// Only that one region is checked. If its cost cannot be afforded, no region
				// tooltip is saved, even when another region would be affordable.
				if (CurrencyStateService.CanBuy(itemRequirementForUnlockingRegions.RequiredCompasses))
				{
					var islandPosition = GetIslandPosition(itemRequirementForUnlockingRegions.IsoItemState);
					var requiredStars = itemRequirementForUnlockingRegions.RequiredStars;
					IslandStateService.SetRegionUnlockTooltipData(islandPosition, requiredStars);
				}
			}
		}

		private void ClearTooltipData()
		{
			IslandStateService.ClearConstructionFinishedTooltipData();
			IslandStateService.ClearConstructionProgressTooltipData();
			IslandStateService.ClearRegionUnlockTooltipData();
		}

		/// <summary>
		/// Keeps an item together with its region's star requirement and cost, so the query can
		/// sort by stars and then check the cost.
		/// </summary>
		private class RegionRequirementLookup
		{
			public readonly IsoItemState IsoItemState;
			public readonly int RequiredStars;
			public readonly CostConfig RequiredCompasses;

			public RegionRequirementLookup(IsoItemState isoItemState, int requiredStars, CostConfig requiredCompasses)
			{
				IsoItemState = isoItemState;
				RequiredStars = requiredStars;
				RequiredCompasses = requiredCompasses;
			}
		}
	}
}
