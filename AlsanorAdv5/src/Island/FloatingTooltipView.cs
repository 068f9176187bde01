/*
 * An island tooltip view that also references the floating text component it shows.
 */
using UnityEngine;

namespace Alsanor.Adv5.Island
{
    public class FloatingTooltipView : IslandTooltipView
    {
        public FloatingTooltipTextView FloatingTooltipTextView;
    }
}
