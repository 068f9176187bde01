/*
 * Shared island map state: the selected island, the map and island loading and closing flags, and
 * the last tapped screen position. The tap handlers, the content controller and the movement
 * controller read and write it.
 */
using UnityEngine;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.IslandMap
{
	public class IslandMapInteractionService
	{
		private OptionalResult<IslandId> selectedIsland;
		
		public bool IsLoadingMap { get; set; }
		
		public bool IsClosingMap { get; set; }
		
		public bool IsLoadingIsland { get; set; }

		public Vector2 LastScreenPos { get; set; }

		public OptionalResult<IslandId> GetSelected() => selectedIsland;

		public void Select(IslandId island) => selectedIsland = island;

		public void Deselect() => selectedIsland = OptionalResult<IslandId>.None;
	}
}
