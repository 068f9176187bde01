/*
 * Travels to the tapped island when it is already the selected one, as long as the map is neither
 * loading nor closing.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.IslandMap
{
	public class LoadTouched : IIslandSelection
	{
		[Inject]
		public InjectionService InjectionService { private get; set; }

		[Inject]
		public IslandMapInteractionService IslandMapInteractionService { private get; set; }

		[Inject]
		public MiniIslandControllerService MiniIslandControllerService { private get; set; }

		/// <summary>
		/// Responds to a second tap on the same island; the first tap only selects it, through
		/// SelectTouched.
		/// </summary>
		public bool DoesRespond(OptionalResult<IslandId> selectedIsland)
		{
			return selectedIsland.HasValue && IslandMapInteractionService.GetSelected() == selectedIsland && !IslandMapInteractionService.IsLoadingMap && !IslandMapInteractionService.IsClosingMap;
		}

		public void Respond(OptionalResult<IslandId> selectedIsland)
		{
			// The destination is the island's default camera position minus its configured map
			// offset.
			IslandPosition islandPosition = new IslandPosition(selectedIsland.Value, MiniIslandControllerService.GetDefaultIslandCameraPosition(selectedIsland.Value));
			InjectionService.Inject(new GoToIslandCommand(islandPosition)).Execute();
		}
	}
}
