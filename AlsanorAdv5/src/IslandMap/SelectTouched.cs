/*
 * Selects the tapped island when it differs from the current selection and is unlocked, and the
 * map is neither loading nor closing.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.IslandMap
{
	public class SelectTouched : IIslandSelection
	{
		[Inject]
		public InjectionService InjectionService { private get; set; }

		[Inject]
		public IslandMapInteractionService IslandMapInteractionService { private get; set; }

		[Inject]
		public IslandStateService IslandStateService { private get; set; }

		/// <summary>
		/// Taps on open water and on locked islands do not match here. A tap on the already
		/// selected island is left to LoadTouched.
		/// </summary>
		public bool DoesRespond(OptionalResult<IslandId> selectedIsland)
		{
			return selectedIsland.HasValue 
			       && IslandMapInteractionService.GetSelected() != selectedIsland
			       && !IslandStateService.IsLocked(selectedIsland.Value)
			       && !IslandMapInteractionService.IsLoadingMap
			       && !IslandMapInteractionService.IsClosingMap;
		}

		public void Respond(OptionalResult<IslandId> selectedIsland)
		{
			InjectionService.Inject(new SelectIslandCommand(selectedIsland)).Execute();
		}
	}
}
