/*
 * Serves as the base for the club profile tab lists. It is a scroll rect list that shows, hides
 * and toggles input through one CanvasGroup. Subclasses pass the scroll rect, the prototype cells
 * and the group to Init, and the list starts hidden and non-interactive. Display does nothing by
 * default and is meant to be overridden.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Clubs
{
    public class ClubProfileListController<TCellData, TCellViewController, TCellView> : ScrollRectController<TCellData, TCellViewController, TCellView>, IClubProfileListController
        where TCellViewController : CellViewController<TCellData, TCellView>
        where TCellView : MonoBehaviour, ICellView
    {
        CanvasGroup canvasGroup;

        public ClubProfileListController()
        {

        }
        
        public virtual IEnumerator Display(ClubDetail club)
        {
            return Alsanor.Coroutines.Coroutines.Empty();
        }

        public virtual void Hide()
        {
            SetInputActive(false);
            SetVisible(false);
        }

        public void SetInputActive(bool isActive)
        {
            canvasGroup.interactable = isActive;
        }

        protected void Init(ScrollRect scrollRect, Dictionary<Type, TCellView> prototypeCells, CanvasGroup canvasGroup)
        {
            base.Init(scrollRect, prototypeCells);
            // Must be assigned before Hide, which reads it.
            this.canvasGroup = canvasGroup;

            Hide();
        }

        protected void SetVisible(bool isActive)
        {
            // Only alpha changes, so a hidden list keeps its layout; input is cut separately
            // through interactable.
            canvasGroup.alpha = !isActive ? 0f : 1f;
        }

        protected override Type GetCellViewControllerType(TCellData cellData, int index)
        {
            return null;
        }
    }
}
