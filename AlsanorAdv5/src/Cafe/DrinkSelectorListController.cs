/*
 * Scroll list of drink slots. Every cell uses one controller type, and the list tracks which slot
 * shows its purchase confirmation. Init must run before anything else, because draggableScrollRect
 * casts the ScrollRect that base.Init sets.
 */
using UnityEngine;
using System.Linq;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Cafe
{
	public class DrinkSelectorListController : ScrollRectController<DrinkSlotState, DrinkSlotController, DrinkSlotView>
	{
		private DrinkSlotController selectedSlot;
		private DrinkSlotController previouslySelectedSlot;
		
		[Inject]
		public CafeController CafeController { private get; set; }

		private DraggableScrollRect draggableScrollRect => (DraggableScrollRect)ScrollRect;

		public void Init(DrinkSelectorRoot drinkSelectorRoot)
		{
			base.Init(drinkSelectorRoot.ScrollRect,
				new System.Collections.Generic.Dictionary<System.Type, DrinkSlotView>
				{
					{
						typeof(DrinkSlotController),
						drinkSelectorRoot.DrinkSlotView
					}
				});
			
			// fixes shifting behaviour on drag out of safezone
			Canvas canvas = draggableScrollRect.GetComponentsInParent<Canvas>(true).First();
			// Camera.rect height is a normalised viewport fraction. Example: scaleFactor 2 with a
			// rect height of 0.5 gives scale 4, so the drag threshold becomes four times larger.
			float scale = canvas.scaleFactor / this.CafeController.SceneRoot.CafeCamera.rect.height;
			draggableScrollRect.SetDragThreshold(draggableScrollRect.DragThreshold * scale);
		}
		
		/// <summary>
		/// Hides the previous slot's confirmation and shows the new one; selecting the same slot
		/// twice hides it and then shows it again.
		/// </summary>
		public void Select(DrinkSlotController drinkSlotController)
		{
			previouslySelectedSlot = selectedSlot;
			selectedSlot = drinkSlotController;

			if (previouslySelectedSlot != null)
			{
				previouslySelectedSlot.HideConfirmation();
			}
			selectedSlot.ShowConfirmation();
		}

		/// <summary>
		/// Hides the confirmation but keeps the selectedSlot reference, so the next Select hides
		/// that slot once more.
		/// </summary>
		public void Deselect()

		{
			if (selectedSlot != null)
			{
				selectedSlot.HideConfirmation();
			}
		}
		
		public void EnableDragging(bool value)
		{
			draggableScrollRect.EnableDragging(value);
		}

		protected override System.Type GetCellViewControllerType(DrinkSlotState cellData, int index)
		{
			return typeof(DrinkSlotController);
		}
	}
}
