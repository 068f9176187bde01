/*
 * Travels from the island map to a chosen island. It flags an island load in progress and centers
 * the map on the island position plus its configured map offset. It then hides tooltips, shows a
 * loading spinner, disables map touch input and starts the island switch. When the switch
 * completes, a chain of continuations runs in order: hide the spinner, re-enable touch, close the
 * map, save tooltip data, and finally clear the loading flag.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Coroutines;
using UnityEngine;

namespace Alsanor.Adv5.IslandMap
{
	public class GoToIslandCommand : ICommand
	{
		private readonly IslandPosition islandPosition;

		public GoToIslandCommand(IslandPosition pos)
		{
			islandPosition = pos;
		}

		[Inject]
		public InjectionService InjectionService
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
		public IslandMapTooltipsController IslandMapTooltipsController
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
		public IslandViewConfigService IslandViewConfigService
		{
			private get;
			set;
		}

		[Inject]
		public IslandMapInteractionService IslandMapInteractionService
		{
			private get;
			set;
		}

		public void Execute()
		{
			// IsLoadingIsland stays true through the whole chain and is reset only by its last
			// continuation.
			IslandMapInteractionService.IsLoadingIsland = true;

			// The configured per-island offset is cast to Vector3 and added to the island's map
			// position to get the centering target.
			IslandMapMovementController.CenterAt(islandPosition.Position + (Vector3)IslandViewConfigService.GetIslandMapOffset(islandPosition.Island));

			IslandMapTooltipsController.Hide();
			IslandMapUIController.ShowLoadingSpinner();

			// Touch input is off from here until the spinner has been hidden after the switch.
			InjectionService.Inject(new SetIslandMapTouchInputActiveCommand(false)).Execute();

			InjectionService.Inject(new SwitchIslandCommand(islandPosition.Island)).Execute()
			                .ContinueWith(() =>
			                {
				                IslandMapUIController.HideLoadingSpinner();
			                })
			                .ContinueWith(() =>
			                {
				                InjectionService.Inject(new SetIslandMapTouchInputActiveCommand(true)).Execute();
			                })
			                .ContinueWith(() =>
			                {
				                // The map is closed only after touch has been restored, and
				                // tooltip data is saved after the close.
				                InjectionService.Inject(new CloseIslandMapCommand(islandPosition)).Execute();
			                }).ContinueWith(() =>
			                {
				                InjectionService.Inject(new SaveTooltipsDataCommand()).Execute();
			                })
			                .ContinueWith(() =>
			                               {
				                               // The last continuation resets the loading flag and
				                               // returns false.
				                               var stillLoading = false;
				                               IslandMapInteractionService.IsLoadingIsland = stillLoading;
				                               return stillLoading;
			                               }).StartAndCatch();
		}
	}
}
