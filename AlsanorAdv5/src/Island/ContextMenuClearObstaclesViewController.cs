/*
 * Runs the obstacle-clearing context menu as a two-step confirmation. The first press of the clear
 * button switches the animator into its confirm state, and the second press issues the
 * clear-obstacle command. The close button, and the back button while listeners are attached, step
 * back out of confirmation; outside confirmation they close the menu and deselect the item. Hide
 * and Dispose detach all button listeners.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
	public class ContextMenuClearObstaclesViewController : IContextMenuStateController, IDisposable
	{
		private readonly ContextMenuClearView View;
		private IsoItemState IsoItem;

		private static readonly int ConfirmActiveParameter = Animator.StringToHash("IsConfirmActive");
		/// <summary>
		/// True between the first and second clear press; Display resets it, so every opening
		/// starts at the first step.
		/// </summary>
		private bool isConfirmActive;
		/// <summary>
		/// Set true when listeners are added and false when they are removed, so the back button
		/// does nothing once the menu has been closed or hidden.
		/// </summary>
		private bool isBackButtonActive;


		public ContextMenuClearObstaclesViewController(ContextMenuClearView view)
		{
			View = view;
		}

		[Inject]
		public InjectionService InjectionService { protected get; set; }

		[Inject]
		public LocalisationService LocalisationService { protected get; set; }


		public void Display(IsoItemState isoItem)
		{
			IsoItem = isoItem;
			View.gameObject.SetActive(true);

			isConfirmActive = false;

			InitTexts();
			AddListeners();
		}

		public void Hide()
		{
			View.gameObject.SetActive(false);
			Dispose();
		}

		public void Update()
		{
		}

		public void OnBackButton()
		{
			if (isBackButtonActive)
			{
				OnCancelAction();
			}
		}

		public void Dispose()
		{
			RemoveListeners();
		}

		private void InitTexts()
		{
			View.TitleText.text = LocalisationService.ToUpper(LocalisationService.GetIsoItemName(IsoItem.Id));
			View.ClearButtonText.text = LocalisationService.GetText("iso.context.obstacle_clear_button");
			View.CoinsText.text = IsoItem.Config.Cost.Amount.ToString();
			InitBodyText();
		}

		private void AddListeners()
		{
			View.ClearButton.onClick.AddListener(OnConfirmAction);
			View.CloseButton.onClick.AddListener(OnCancelAction);

			isBackButtonActive = true;
		}

		private void RemoveListeners()
		{
			View.RemoveAllButtonListeners();
			isBackButtonActive = false;
		}

		private void OnConfirmAction()
		{
			if (!isConfirmActive)
			{
				isConfirmActive = true;
				ShowClearingUI();
			}
			else
			{
				ClearIsoItem();
			}
		}

		/// <summary>
		/// Example: pressing clear and then close returns to the first step with the menu still
		/// open; a second close then closes the menu and deselects the item.
		/// </summary>
		private void OnCancelAction()
		{
			if (!isConfirmActive)
			{
				Close();
			}
			else
			{
				isConfirmActive = false;
				HideClearingUI();
			}
		}

		private void Close()
		{
			RemoveListeners();
			View.ClearAnimator.SetBool(ConfirmActiveParameter, false);
			InjectionService.Inject(new DeselectionCommand()).Execute();
		}

		private void ShowClearingUI()
		{
			View.ClearAnimator.SetBool(ConfirmActiveParameter, true);
		}

		private void HideClearingUI()
		{
			View.ClearAnimator.SetBool(ConfirmActiveParameter, false);
		}

		private void InitBodyText()
		{
			View.BodyText.text =
				LocalisationService.GetText("iso.context.obstacle_clear_body",
					"icon_diamonds", TextMeshProConstants.Diamonds.ToFormattedString());
		}

		private void ClearIsoItem()
		{
			// The clear button's RectTransform is passed to the clear-obstacle command together
			// with the item.
			InjectionService.Inject(new ClearObstacleCommand(IsoItem, View.ClearButton.GetComponent<RectTransform>()))
				.Execute();
		}
	}
}
