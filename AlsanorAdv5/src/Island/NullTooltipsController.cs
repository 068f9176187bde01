/*
 * A do-nothing ITooltipsController: every call is ignored, queries return fresh empty lists,
 * ShouldRespond reports false, and RemoveTooltip reports true.
 */
using System.Collections.Generic;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    public class NullTooltipsController : ITooltipsController
    {
        public void Dispose()
        {
        }
        public void Init(IslandTooltipsRoot view)
        {
        }

        public void Refresh()
        {
        }

        public void Display()
        {
        }

        public void Hide()
        {
        }

        public void CreateTooltip(IsoItemState isoItem)
        {
        }

        public bool RemoveTooltip(IsoItemState isoItem)
        {
            // Reports success even though nothing was held, so callers treat the removal as done.
            return true;
        }

        public void ExecuteTooltipAction(IsoItemState isoItem)
        {
        }

        public void TrySetActiveAndSort(IslandTooltipView tooltip)
        {
        }

        public void RemoveFromActiveTooltips(IslandTooltipView tooltip)
        {
        }
        public List<IslandTooltipView> GetActiveTooltips()
        {
            // A new list per call means callers may modify the result without affecting later
            // calls.
            return new List<IslandTooltipView>();
        }
        public List<T> GetActiveTooltips<T>() where T : IslandTooltipView
        {
            return new List<T>();
        }
        public void RegisterSingleTooltipDisplay<T>(T tooltipDisplay, int sortingIndex) where T : TooltipViewController
        {
        }

        public void UnregisterSingleTooltipDisplay<T>(int sortingIndex) where T : TooltipViewController
        {
        }

        public bool ShouldRespond<T>(T tooltipDisplay) where T : TooltipViewController
        {
            // False here means no tooltip display is ever told to respond through this controller.
            return false;
        }
    }
}
