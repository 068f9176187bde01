/*
 * Shows scene item names in three slots, each run by an ItemNameViewController. Init builds them
 * in left, center, right order, so list index maps to slot. Swap fires the swap animation and
 * rewrites the names only when the animation event reports the Swapped state. Collect and the
 * position lookup search for the slot now showing a given item. Init needs InjectionService set
 * first, because it injects each slot controller.
 */
using System.Collections.Generic;
using Alsanor.Coroutines;
using UnityEngine;
using Alsanor.Adv5.Core;
using System;

namespace Alsanor.Adv5.TimeAttack
{
    public class ItemNameBarViewController
    {
        ItemNameBarView view;

        readonly List<ItemNameViewController> viewControllers = new List<ItemNameViewController>();

        readonly int SwapTrigger = Animator.StringToHash("swap");

        /// <summary>
        /// States matched against the view's animation events: waiting starts at Unused, and Swap
        /// resumes once Swapped arrives.
        /// </summary>
        enum AnimationState
        {
            Unused,
            Swapped
        }


        [Inject]
        public InjectionService InjectionService { private get; set; }
        
        public void Init(ItemNameBarView view)
        {
            this.view = view;
            InitControllers(view);
        }

        public void Display(List<SceneItem> items)
        {
            // Item i goes to slot i, so viewControllers only has entries for three items; with
            // fewer items, the later slots keep whatever they last showed.
            for (var i = 0; i < items.Count; i++)
                viewControllers[i].Display(items[i]);
        }

        public void Swap(List<SceneItem> items)
        {
            // The waiter is created before the trigger below fires, so the Swapped event that the
            // animation raises is not missed.
            var awaiter = new WaitForAnimationState<AnimationState>(view.eventDispatcher, AnimationState.Unused);
            Coroutines.Coroutines.ContinueWith(awaiter.Await(AnimationState.Swapped), () =>
            {
                // Names change mid-animation when Swapped fires, not when Swap is called.
                Display(items);
            }).StartAndCatch();

            view.Animator.SetTrigger(SwapTrigger);
        }

        public void Collect(SceneItem item)
        {
            foreach (var viewController in viewControllers)
                if (viewController.Contains(item))
                {
                    viewController.Collect();
                    // Only the first matching slot plays collect, even if the same item is shown
                    // in two slots.
                    break;
                }
        }

        void InitControllers(ItemNameBarView view)
        {
            viewControllers.Add(InjectionService.Inject<ItemNameViewController>(new ItemNameViewController(view.LeftItemNameView)));
            viewControllers.Add(InjectionService.Inject<ItemNameViewController>(new ItemNameViewController(view.CenterItemNameView)));
            viewControllers.Add(InjectionService.Inject<ItemNameViewController>(new ItemNameViewController(view.RightItemNameView)));
        }

        public Vector3 GetItemGetItemWorldPosition(SceneItem item)
        {
            foreach (var viewController in viewControllers)
            {
                if (viewController.Contains(item))
                {
                    return viewController.GetViewWorldPosition();
                }
            }

            // Returned when no slot currently shows the item.
            return Vector3.zero;
        }
    }
}
