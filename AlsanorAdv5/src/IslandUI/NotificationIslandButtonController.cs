/*
 * Base for island HUD buttons that carry a notification badge. Init stores the view, attaches the
 * click handler, builds the badge and then passes the animator and GameObject to the animated base
 * class. Subclasses supply the click action and may replace badge creation; Dispose removes click
 * listeners before the base cleanup runs.
 */
using Alsanor.Adv5.Core;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.IslandUI
{
    public abstract class NotificationIslandButtonController : AnimatedIslandButtonController
    {
        protected NotificationIslandButtonView NotificationIslandButtonView;
        protected NotificationBadgeViewController NotificationBadgeController;
        protected NotificationIslandButtonView view { get { return NotificationIslandButtonView; } }
        protected NotificationBadgeViewController notificationController { get { return NotificationBadgeController; } }

        [Inject]
        public InjectionService InjectionService
        {
            protected get;
            set;
        }

        /// <summary>
        /// The view field is set first because AddListener and InitNotificationBadge both read it.
        /// </summary>
        public virtual void Init(NotificationIslandButtonView view)
        {
            NotificationIslandButtonView = view;

            AddListener();
            InitNotificationBadge();
            Init(view.Animator, view.gameObject);
        }

        protected void AddListener()
        {
            this.NotificationIslandButtonView.Button.PreventDoubleTap();
            NotificationIslandButtonView.Button.onClick.AddListener(OnButtonClicked);
        }

        protected abstract void OnButtonClicked();

        /// <summary>
        /// Virtual so a subclass can build a different badge controller; an override that skips
        /// this leaves NotificationBadgeController null.
        /// </summary>
        protected virtual void InitNotificationBadge()
        {
            NotificationBadgeController = InjectionService.Inject(new NotificationBadgeViewController());
            NotificationBadgeController.Init(NotificationIslandButtonView.NotificationBadge);
        }

        public override void Dispose()
        {
            // The view is null when Init never ran, and then only the base cleanup happens.
            if(NotificationIslandButtonView != null)
            {
                NotificationIslandButtonView.Button.onClick.RemoveAllListeners();
            }

            base.Dispose();
        }
    }
}
