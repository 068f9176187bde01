/*
 * Controller for one drink cell in the selector list. Update rebinds a reused cell to new slot
 * state: it clears the old listeners, sets the sprite and texts, and hides the confirmation. It
 * then either wires tap and confirm, when the drink can be sent, or dims the image. A tap goes
 * through DrinkSelectorController.Select to the list, which shows this slot's confirmation;
 * confirming calls BuyDrinkRound.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Cafe
{
	public class DrinkSlotController : CellViewController<DrinkSlotState, DrinkSlotView>
	{
		/// <summary>
		/// Image alpha while dimmed; the undimmed alpha is 1.
		/// </summary>
		private const float DisabledAlpha = 0.6f; 
		private const float ConfirmFadeDuration = 0.2f; 
		
		private DrinkSlotState drinkSlotState;
		
		[Inject]
		public DrinkSelectorController DrinkSelectorController { get; set; }
		[Inject]
		public LocalisationService LocalisationService { get; set; }
		[Inject]
		public BarStateService BarStateService { get; set; }
		
		public Image DrinkImage => View.Image;

		public DrinkSlotState DrinkSlotState => drinkSlotState;
		
		public override void Update(DrinkSlotState state, int index)
		{
			// A reused cell would otherwise keep the previous slot's handlers, or pile up
			// duplicates.
			CleanUp();
			drinkSlotState = state;
			
			View.Image.sprite = GetDrinkAsset();
			InitTexts();

			// This sets the image back to full alpha, so an unavailable drink is dimmed again
			// below; the two steps have to stay in this order.
			HideConfirmation();


			if (drinkSlotState.CanBeSend)
			{
				AddListeners();
			}
			else
			{
				FadeDrinkImage(true);
			}
		}

		public override void Dispose()
		{
			CleanUp();
			base.Dispose();
		}
		
		public void HideConfirmation()
		{
			FadeDrinkImage(false);
			View.ConfirmCanvasGroup.DOFade(0f, ConfirmFadeDuration);
			View.ConfirmButton.gameObject.SetActive(false);
		}

		public void ShowConfirmation()
		{
			// The texts are rebuilt here so the button shows the drink cost at the moment of
			// selection.
			InitTexts();
			FadeDrinkImage(true);
			View.ConfirmCanvasGroup.DOFade(1f, ConfirmFadeDuration);
			View.ConfirmButton.gameObject.SetActive(true);
		}
		
		private void InitTexts()
		{
			View.Name.text = LocalisationService.GetDrinkName(drinkSlotState.Config.Id);
			
			string freeButtonText = LocalisationService.GetText("profile.naming.free_button");
			CostConfig drinkCost = BarStateService.GetDrinkCost();
			// Example: a cost amount of 0 gives the currency icon followed by the localised free
			// text.
			View.ConfirmButtonText.text =
				$"{drinkCost.CurrencyType.ToTextMeshProIcon().ToFormattedString(string.Empty)} {(drinkCost.Amount != 0 ? drinkCost.Amount.ToString() : freeButtonText)}";
		}
		
		private void FadeDrinkImage(bool state)
		{
			// true dims the image to 0.6; false restores it to 1.
			View.Image.DOFade(!state ? 1f : DisabledAlpha, ConfirmFadeDuration);
		}

		private Sprite GetDrinkAsset()
		{
			return DrinkSelectorController.SceneRoot.DrinkLibrary.GetDrinkSprite(drinkSlotState.Config.Id);
		}
		
		private void AddListeners()
		{
			View.PointerListener.onClick.AddListener(OnTap);
			View.ConfirmButton.onClick.AddListener(OnConfirm);
		}
		
		private void RemoveListeners()
		{
			View.PointerListener.onClick.RemoveAllListeners();
			View.ConfirmButton.onClick.RemoveAllListeners();
		}

		private void OnTap(PointerEventData eventData)
		{
			DrinkSelectorController.Select(this);
		}

		private void OnConfirm()
		{
			DrinkSelectorController.BuyDrinkRound(drinkSlotState);
		}

		private void CleanUp()
		{
			RemoveListeners();
		}
	}
}
