/*
 * Wires one TabView to a category value of type T. A click calls the select action with that
 * category, and an animation event calls the highlight-move action with it. Expanded drives the
 * animator's "Expanded" bool. A badge controller is created through InjectionService, and only
 * when the view has a badge, so InjectionService must be set before Init.
 */
using System;
using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Shared
{
    public class TabViewController<T> : IDisposable
    {
        private NotificationBadgeViewController notificationBadgeViewController;
        private TabView view;

        /// <summary>
        /// The parameter name is hashed once per instance, so each SetBool avoids a string lookup.
        /// </summary>
        private readonly int ExpandedParameter = Animator.StringToHash("Expanded");

        [Inject] public InjectionService InjectionService { protected get; set; }

        public bool Expanded
        {
            set => view.Animator.SetBool(ExpandedParameter, value);
        }

        public virtual void Init(TabView view, T storeCategory, Action<T> selectCategoryAction, Action<T> moveHighlightAction)
        {
            this.view = view;

            // Both lambdas capture storeCategory. Every click or animation event therefore reports
            // the category this tab was set up with.
            view.Button.onClick.AddListener(() => selectCategoryAction(storeCategory));
            view.AnimationEventDispatcher.OnAction += () => moveHighlightAction(storeCategory);
            
            InitNotificationBadgeViewController();
        }

        public void DisplayNotificationBadge(int number, bool animated = true)
        {
            // Tabs without a badge view have no badge controller, so for them this call is
            // silently ignored.
            if (notificationBadgeViewController != null)
            {
                notificationBadgeViewController.Display(number, animated);
            }
        }

        private void InitNotificationBadgeViewController()
        {
            if (view.NotificationBadge != null)
            {
                notificationBadgeViewController = InjectionService.Inject(new NotificationBadgeViewController());
                notificationBadgeViewController.Init(view.NotificationBadge);
            }
        }

        public virtual void Dispose()
        {
        }
    }
}
