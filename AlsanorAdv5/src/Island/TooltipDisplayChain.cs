/*
 * Collects tooltip view controllers in one ordered list and also groups them by the item they
 * belong to. GetActiveTooltip scans the whole list across all items and returns the first
 * controller that responds, or null. Dispose disposes only the controllers that implement
 * IDisposable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Island {
    public class TooltipDisplayChain : IDisposable {
        readonly List<TooltipViewController> chain = new List<TooltipViewController>();

        public Dictionary<IsoItemState, List<TooltipViewController>> ChainDictionary = new Dictionary<IsoItemState, List<TooltipViewController>>();
        
        /// <summary>
        /// The controller goes into both the flat list and its item's group; the group list is
        /// created on the first add for that key.
        /// </summary>
        public void Add(IsoItemState key,TooltipViewController selection) {
            chain.Add(selection);

            if (ChainDictionary.ContainsKey(key)) {
                ChainDictionary[key].Add(selection);
            }
            else {
                ChainDictionary.Add(key, new List<TooltipViewController> { selection });
            }
        }

        public TooltipViewController GetActiveTooltip() {
            foreach (var tooltip in chain) {
                if (tooltip.DoesRespond()) {
                    return tooltip;
                }
            }
            return null;
        }

        /// <summary>
        /// Neither collection is cleared, so the controllers stay listed after disposal.
        /// </summary>
        public void Dispose() {
            foreach (var tooltip in chain) {
                if (tooltip is IDisposable) {
                    var disposable = tooltip as IDisposable;
                    disposable.SafeDispose();
                }
            }
        }
    }
}
