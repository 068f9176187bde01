/*
 * Drives one store tab. Clicking its button requests selection of the tab's category, and an
 * animation event from the tab moves the highlight to that category.
 */
using System;
using UnityEngine;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Store
{
    public class StoreTabViewController
    {
        /// <summary>
        /// Hashed once per instance, so each Expanded write skips a string lookup.
        /// </summary>
        private readonly int ExpandedParameter = Animator.StringToHash("Expanded");

        private StoreTabView view;

        /// <summary>
        /// Write-only; Init must run first, since view is null until then.
        /// </summary>
        public bool Expanded
        {
            set { view.Animator.SetBool(ExpandedParameter, value); }
        }

        public virtual void Init(StoreTabView view, StoreCategory storeCategory, 
            Action<StoreCategory> selectCategoryAction, Action<StoreCategory> moveHighlightAction)
        {
            this.view = view;

            view.Button.onClick.AddListener(() => { selectCategoryAction(storeCategory); });
            // The highlight moves on the animation event rather than the click, so it follows the
            // tab's animation.
            view.AnimationEventDispatcher.OnAction += () => { moveHighlightAction(storeCategory); };
        }
    }
}
