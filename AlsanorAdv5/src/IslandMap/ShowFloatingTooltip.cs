/*
 * Shows the island-unlock tooltip at the last tap position. It does so only when the tap hit a
 * floating tooltip area and at least one island is still locked. The tapped island itself is
 * ignored, and both the flag and the position come from data stored just before the chain ran.
 */
using System;
using System.Linq;
using UnityEngine;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.IslandMap
{
	using Coroutines = Alsanor.Coroutines;
	public class ShowFloatingTooltip : IIslandSelection
	{
		[Inject]
		public IslandStateService IslandStateService { private get; set; }

		[Inject]
		public IslandMapTooltipsController IslandMapTooltipsController { private get; set; }

		[Inject]
		public IslandMapInteractionService IslandMapInteractionService { private get; set; }

		[Inject]
		public IslandMapSelectionProvider IslandMapSelectionProvider { private get; set; }

		public bool DoesRespond(Coroutines.OptionalResult<IslandId> selectedIsland)
		{
			// Checks the locked state of every IslandId value on each tap.
			var anyIslandLocked = Enum.GetValues(typeof(IslandId)).Cast<IslandId>().Any(i => IslandStateService.IsLocked(i));
			return anyIslandLocked && IslandMapSelectionProvider.HasTouchedFloatingTooltipArea;
		}

		public void Respond(Coroutines.OptionalResult<IslandId> selectedIsland)
		{
			var selectionPosition = IslandMapInteractionService.LastScreenPos;
			IslandMapTooltipsController.SpawnFloatingTooltip("islandmap.context.island_unlocks", selectionPosition);
		}
	}
}
