/*
 * Shows an island item's network tooltip and opens the network popup from its button. Display
 * hides the inner panel, wires the button and starts an asynchronous config load. Once a config
 * arrives while a view still exists, the icon is set and the panel is revealed. The isLoading
 * flag, cleared in Init, keeps Display from repeating this setup until the next Init.
 */
using UnityEngine;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;
using Alsanor.Adv5.AlsanorNetwork;

namespace Alsanor.Adv5
{
	public class AlsanorNetworkTooltipViewController : TooltipViewController
	{
		[Inject]
		public SceneStateService SceneStateService { private get; set; }

		[Inject]
		public AlsanorNetworkConfigService AlsanorNetworkConfigService { private get; set; }

		[Inject]
		public PopupLoader PopupLoader { private get; set; }

		[Inject]
		public IsoItemViewControllerService IsoItemViewControllerService { private get; set; }

		[Inject]
		public SocialStateService SocialStateService { private get; set; }

		[Inject]
		public EnergyStateService EnergyStateService { private get; set; }

		[Inject]
		public ConstantsConfigService ConstantsConfigService { private get; set; }

		private static readonly Vector2 offset = new Vector2(15, -143);

		private bool isLoading = false;

		public override bool DoesRespond ()
		{
			// Requires energy at or below the threshold: with a threshold of 10, energy 10
			// responds but 11 does not.
			return SocialStateService.AlsanorNetworkStateService.IsAvailable() &&
				SceneStateService.IsIsoItemUnlocked(isoItem.Config) &&
				!(EnergyStateService.EnergyState.CurrentEnergy > ConstantsConfigService.AlsanorNetworkConfig.EnergyThreshold);
		}

		public override Alignment GetAlignment ()
		{
			return Alignment.Top;
		}

		public override Vector2 Offset ()
		{
			return offset;
		}

		protected override void Init ()
		{
			// Reset before base.Init so a reused controller can run Display's setup again.
			isLoading = false;
			base.Init();
		}

		protected override void Display (IslandTooltipView view)
		{
			if (!isLoading) {
				isLoading = true;
				AlsanorNetworkTooltipView wnView = (AlsanorNetworkTooltipView)view;
				// The panel stays hidden and non-interactive until DisplayIcon has a config to
				// show.
				wnView.SubCanvasGroup.alpha = 0;
				wnView.SubCanvasGroup.interactable = false;

				DisplayIcon();
				AddListeners (wnView);
			}
		}

		private void DisplayIcon ()
		{
			AlsanorNetworkConfigService.LoadConfig ().ContinueWith (result => {
				// The view may be gone by the time the load finishes, in which case nothing is
				// touched.
				if (result.HasValue && view != null)
				{
					AlsanorNetworkTooltipView wnView = (AlsanorNetworkTooltipView)view;
					wnView.Icon.sprite = result.Value.Icon;
					wnView.SubCanvasGroup.alpha = 1;
					wnView.SubCanvasGroup.interactable = true;
					IsoItemViewController ctrl = IsoItemViewControllerService.GetViewController(isoItem);
					if (ctrl is IsometryPlaneViewController)
					{
						((IsometryPlaneViewController)ctrl).EnableCollider();
					}
				}
			}).StartAndCatch();
		}

		private void AddListeners (AlsanorNetworkTooltipView view)
		{
			// Clearing first keeps repeated wiring from stacking several click handlers.
			view.Button.onClick.RemoveAllListeners ();
			view.Button.onClick.AddListener (OnButtonClick);
		}

		private void OnButtonClick ()
		{
			var maybeConfig = AlsanorNetworkConfigService.Config;
			// Without a loaded config the click does nothing.
			if (maybeConfig.HasValue) {
				var config = AlsanorNetworkConfigService.Config.Value;
				PopupLoader.Load<AlsanorNetworkPopupRoot, AlsanorNetworkPopupController> (UnityEngine.SceneManagement.LoadSceneMode.Additive, true, controller =>
					controller.Init (config, isoItem), false);
			}
		}
	}
}
