/*
 * Abstract base for island tooltip views; every subclass carries a CanvasGroup.
 */
using UnityEngine;

namespace Alsanor.Adv5.Island
{
    public abstract class IslandTooltipView : MonoBehaviour
    {
        public CanvasGroup CanvasGroup;
    }
}
