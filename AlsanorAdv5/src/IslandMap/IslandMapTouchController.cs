/*
 * Handles taps on the island map. It records the tap position, resolves the island under it, and
 * hands the result, which is empty for open water, to a chain of selection handlers.
 */
using UnityEngine.EventSystems;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.IslandMap
{
	public class IslandMapTouchController : IPointerClickHandler
	{
		[Inject]
		public IslandMapSelectionProvider IslandMapSelectionProvider { private get; set; }

		[Inject]
		public InjectionService InjectionService { private get; set; }

		[Inject]
		public IslandMapInteractionService IslandMapInteractionService { private get; set; }

		private IslandSelectionChain responsibilityChain;

		/// <summary>
		/// Init must run before the first click. The chain is built with select first, then load,
		/// then tooltip, and that is the order in which handlers are offered each tap.
		/// </summary>
		public void Init()
		{
			responsibilityChain = InjectionService.Inject(new IslandSelectionChain());
			responsibilityChain.Add(InjectionService.Inject(new SelectTouched()));
			responsibilityChain.Add(InjectionService.Inject(new LoadTouched()));
			responsibilityChain.Add(InjectionService.Inject(new ShowFloatingTooltip()));
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			// The position is stored, and the raycast refreshes the tooltip-area flag, before the
			// chain runs, so ShowFloatingTooltip sees this tap's data.
			IslandMapInteractionService.LastScreenPos = eventData.position;
			OptionalResult<IslandId> islandToFocus = IslandMapSelectionProvider.GetIslandAtScreenPoint(eventData.position);
			responsibilityChain.Execute(islandToFocus);
		}
	}
}
