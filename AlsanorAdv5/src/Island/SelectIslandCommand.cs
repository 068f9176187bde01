/*
 * Selects an island on the island map or clears the selection. With an island, it marks that
 * island selected and emphasizes its description. It then pans the map to its mini island's center
 * and zooms over the same duration. Without an island, it de-emphasizes the current description
 * before deselecting.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.IslandMap;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using UnityEngine;

namespace Alsanor.Adv5.Island
{
	public class SelectIslandCommand : ICommand
	{
		/// <summary>
		/// Used for both the pan and the zoom, so both animations last 0.75 seconds and finish
		/// together.
		/// </summary>
		private const float CenteringDuration = 0.75f;
		private const float ZoomValue = 0.1f;

		private readonly OptionalResult<IslandId> island;

		public SelectIslandCommand(OptionalResult<IslandId> island)
		{
			this.island = island;
		}

		[Inject]
		public IslandMapInteractionService IslandMapInteractionService
		{
			private get;
			set;
		}

		[Inject]
		public IslandMapMovementController IslandMapMovementController
		{
			private get;
			set;
		}

		[Inject]
		public MiniIslandControllerService MiniIslandControllerService
		{
			private get;
			set;
		}

		[Inject]
		public IslandMapUIController IslandMapUIController
		{
			private get;
			set;
		}

		[Inject]
		public IslandMapZoomController IslandMapZoomController
		{
			private get;
			set;
		}

		public void Execute()
		{
			// An empty OptionalResult means nothing should be selected, which takes the else
			// branch.
			if (island.HasValue)
			{
				IslandMapInteractionService.Select(island.Value);
				IslandMapUIController.ShowEmphasizedIslandDescription(island.Value);

				// The pan target comes from the mini island's view controller, not from the island
				// id itself.
				var miniIslandController = MiniIslandControllerService.GetViewController(island.Value);
				IslandMapMovementController.CenterAt(miniIslandController.GetCenter(), CenteringDuration, 2800f);
				IslandMapZoomController.ZoomAsync(ZoomValue, CenteringDuration);
			}
			else
			{
				IslandMapUIController.DeEmphasizeCurrentDescription();
				IslandMapInteractionService.Deselect();
			}
		}
	}
}
