/*
 * Shows a tooltip on an unlocked item when friends have available shrubs, refreshing shop state on
 * every check. Display picks one icon from the state service's current tooltip kind and hides the
 * other icons first. The background button shows only when an icon was picked. Tapping tracks the
 * tap, then opens the friends list popup anchored to the tooltip view.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Core.Extensions;

namespace Alsanor.Adv5.Island
{
	public class VisitFriendsBoatTooltipController : TooltipViewController
	{
		/// <summary>
		/// Constant per instance and returned by Offset.
		/// </summary>
		private readonly Vector2 offset = new Vector2(65, -10);

		[Inject]
		public InjectionService InjectionService { get; set; }

		[Inject]
		public SceneStateService SceneStateService { get; set; }

		[Inject]
		public VisitFriendsStateService VisitFriendsStateService { private get; set; }

		[Inject]
		public FeatureSwitchesConfigService FeatureSwitchesConfigService { private get; set; }

		protected override void Display(IslandTooltipView view) {
			var visitFriendsBoatTooltipView = view as VisitFriendsBoatTooltipView;

			UpdateButtonState(visitFriendsBoatTooltipView);
			AddListeners(visitFriendsBoatTooltipView);

			base.Display(view);
		}

		private void UpdateButtonState(VisitFriendsBoatTooltipView boatTooltipView) {
			var icon = GetActiveIcon(boatTooltipView);

			// With no matching icon, HideIcons is skipped, so the icons keep their previous state
			// and only the background button is hidden.
			if (icon.IsNotNull()) {
				HideIcons(boatTooltipView);
				icon.gameObject.SetActive(true);
			}

			boatTooltipView.BackgroundButton.gameObject.SetActive(icon.IsNotNull());
		}

		private static void HideIcons(VisitFriendsBoatTooltipView boatTooltipView) {
			boatTooltipView.ShrubGiftedImage.gameObject.SetActive(false);
			boatTooltipView.SeasonalShrubImage.gameObject.SetActive(false);
			boatTooltipView.ShopReplenishedImage.gameObject.SetActive(false);
			boatTooltipView.ShrubAvailableImage.gameObject.SetActive(false);
		}

		private Image GetActiveIcon(VisitFriendsBoatTooltipView boatTooltipView) {
			switch (VisitFriendsStateService.GetTooltip()) {
				case VisitFriendsStateService.Tooltip.SeasonalShrub:
					return boatTooltipView.SeasonalShrubImage;
				case VisitFriendsStateService.Tooltip.ShrubGifted:
					return boatTooltipView.ShrubGiftedImage;
				case VisitFriendsStateService.Tooltip.ShopReplenished:
					return boatTooltipView.ShopReplenishedImage;
				case VisitFriendsStateService.Tooltip.ShrubAvailable:
					return boatTooltipView.ShrubAvailableImage;
				default:
					// Any other tooltip kind yields no icon, which hides the background button.
					return null;
			}
		}

		private void AddListeners(VisitFriendsBoatTooltipView view) {
			view.BackgroundButton.onClick.RemoveAllListeners();
			view.BackgroundButton.onClick.AddListener(OnTooltipTap);
		}

		private void OnTooltipTap() {
			InjectionService.Inject(new TrackVisitFriendsTooltipCommand()).Execute();
			// view is the base field, so the popup anchors to whichever view this controller
			// currently holds.
			InjectionService.Inject(new OpenFriendsListPopupCommand(view.GetComponent<RectTransform>())).Execute();
		}

		public override bool DoesRespond() {
			// Refreshed first, so the shrub check below reads updated shop state.
			VisitFriendsStateService.RefreshShopState();
			bool doesRespond = SceneStateService.IsIsoItemUnlocked(isoItem.Config) && VisitFriendsStateService.HasAvailableShrubs();

			return doesRespond;
		}

		public override Alignment GetAlignment() {
			return Alignment.Top;
		}

		public override Vector2 Offset() {
			return offset;
		}
	}
}
