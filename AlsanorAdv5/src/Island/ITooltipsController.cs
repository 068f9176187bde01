/*
 * Declares the island's tooltip contract: a controller set up with a root view, which creates,
 * removes and acts on tooltips per iso item, shows, hides and refreshes them, and tracks active
 * tooltip views, either all of them or those of one view type.
 */
using System;
using System.Collections.Generic;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
	/// <summary>
	/// The island's tooltip system as IslandTooltipsController drives it; NullTooltipsController is
	/// the do-nothing one used on friends' islands.
	/// </summary>
	public interface ITooltipsController : IDisposable
	{
		void Init(IslandTooltipsRoot view);
		void Refresh();
		void Display();
		void Hide();
		void CreateTooltip(IsoItemState isoItem);
		bool RemoveTooltip(IsoItemState isoItem);
		void ExecuteTooltipAction(IsoItemState isoItem);
		void TrySetActiveAndSort(IslandTooltipView tooltip);
		void RemoveFromActiveTooltips(IslandTooltipView tooltip);
		List<IslandTooltipView> GetActiveTooltips();
		List<T> GetActiveTooltips<T>() where T : IslandTooltipView;
		/// <summary>
		/// Unregistering takes only the type and sorting index, so a single display is identified
		/// by that pair rather than by the instance.
		/// </summary>
		void RegisterSingleTooltipDisplay<T>(T tooltipDisplay, int sortingIndex) where T : TooltipViewController;
		void UnregisterSingleTooltipDisplay<T>(int sortingIndex) where T : TooltipViewController;
		bool ShouldRespond<T>(T tooltipDisplay) where T : TooltipViewController;
	}
}
