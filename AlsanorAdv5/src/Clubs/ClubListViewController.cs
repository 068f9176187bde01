/*
 * Drives the scrolling club list, using one card prototype and one cell controller type for every
 * row. The list stays invisible and non-interactive from InitOnce until the first UpdateData.
 */
using System;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using System.Collections.Generic;

namespace Alsanor.Adv5.Clubs
{
    public class ClubListViewController : ScrollRectController<ClubDetail, ClubListCardViewController, ClubListCardView>
    {
        private ClubListView view;

        public void InitOnce(ClubListView view)
        {
            // Must be set before Init, because GetPrototypeCells reads view.
            this.view = view;

            Init(view.ScrollRect, GetPrototypeCells());
            SetCanvasGroupActive(false);
        }

        public override void UpdateData(List<ClubDetail> data)
        {
            base.UpdateData(data);
            Enable();
            SetCanvasGroupActive(true);
        }

        protected override Type GetCellViewControllerType(ClubDetail cellData, int index)
        {
            return typeof(ClubListCardViewController);
        }

        private void SetCanvasGroupActive(bool isActive)
        {
            // Alpha 0 together with interactable false hides the list and disables its controls.
            this.view.CanvasGroup.alpha = isActive ? 1 : 0;
            this.view.CanvasGroup.interactable = isActive;
        }

        private Dictionary<Type, ClubListCardView> GetPrototypeCells()
        {
            return new Dictionary<Type, ClubListCardView>
            {
                {typeof(ClubListCardViewController), view.ClubListCardView}
            };
        }
    }
}
