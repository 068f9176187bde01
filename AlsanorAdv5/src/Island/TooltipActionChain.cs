/*
 * Keeps a priority list of tooltip actions and a reference count for each. Each Execute shows the
 * first responding action, and an action is hidden only when its OnComplete events bring its count
 * back to zero. HasActiveTooltip tracks whether any count is positive.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Adv5.Island {
    /// <summary>
    /// Use this class to add a new tooltips. The first item which is added has the highest priority and therefore the lowest probability to be added.
    /// </summary>
    public class TooltipActionChain {
        private readonly List<TooltipActionController> chain = new List<TooltipActionController>();
        /// <summary>
        /// Open displays per action; each starts at 0 in Add.
        /// </summary>
        readonly Dictionary<TooltipActionController, int> activeTooltipActions = new Dictionary<TooltipActionController, int>();

        public bool HasActiveTooltip { get; private set; }

        /// <summary>
        /// Adding the same action twice throws from Dictionary.Add before a second OnComplete
        /// handler is attached.
        /// </summary>
        public void Add(TooltipActionController tooltip) {
            activeTooltipActions.Add(tooltip, 0);
            tooltip.OnComplete += () => DecreaseRefCount(tooltip);
            chain.Add(tooltip);
        }

        /// <summary>
        /// Stops at the first action that responds, so later ones are never asked; if none
        /// responds, nothing changes.
        /// </summary>
        public void Execute() {
            foreach (var tooltip in chain) {
                if (tooltip.DoesRespond()) {
                    IncreaseRefCount(tooltip);
                    tooltip.Display();
                    return;
                }
            }
        }

        /// <summary>
        /// Only actions with a positive count are repositioned.
        /// </summary>
        public void UpdatePosition(Canvas canvas) {
            foreach (var item in activeTooltipActions) {
                if(item.Value > 0) {
                    item.Key.UpdatePosition(canvas);
                }
            }
        }

        void IncreaseRefCount(TooltipActionController tooltip) {
            activeTooltipActions[tooltip]++;
            HasActiveTooltip = true;
        }

        /// <summary>
        /// Example: two Executes on one action give a count of 2. The first OnComplete lowers it to
        /// 1 and the action stays shown; the second reaches 0 and hides it.
        /// </summary>
        void DecreaseRefCount(TooltipActionController tooltip) {
            
            activeTooltipActions[tooltip]--;
            if (activeTooltipActions[tooltip] == 0) {
                tooltip.Hide();
            }
            CheckForActiveTooltips();
        }

        /// <summary>
        /// Rescans every count, because another action may still be open after this one closes.
        /// </summary>
        void CheckForActiveTooltips() {
            HasActiveTooltip = false;
            foreach (var item in activeTooltipActions.Values) {
                if (item > 0) {
                    HasActiveTooltip = true;
                    break;
                }
            }
        }
    }
}
