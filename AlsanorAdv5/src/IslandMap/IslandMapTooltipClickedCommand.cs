/*
 * Treats tooltip clicks as a two-step gesture. A click on an island that is not the selected one
 * selects it. A click on the island that is already selected travels to it.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.IslandMap;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.IslandMap
{
	public class IslandMapTooltipClickedCommand : ICommand
	{
		private readonly IslandPosition islandPosition;

		public IslandMapTooltipClickedCommand(IslandPosition islandPosition)
		{
			this.islandPosition = islandPosition;
		}

		[Inject]
		public IslandMapInteractionService IslandMapInteractionService
		{
			private get;
			set;
		}

		[Inject]
		public InjectionService InjectionService
		{
			private get;
			set;
		}

		public void Execute()
		{
			// Only the island ids are compared. The full position is needed only to travel.
			if (IslandMapInteractionService.GetSelected() != islandPosition.Island)
			{
				InjectionService.Inject(new SelectIslandCommand(islandPosition.Island)).Execute();
			}
			else
			{
				InjectionService.Inject(new GoToIslandCommand(islandPosition)).Execute();
			}
		}
	}
}
