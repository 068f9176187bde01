using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Tutorial
{
	/// <summary>
	/// The building upgrade tutorial: with the island's side buttons hidden and touch blocked, the
	/// camera centres on the estate, Mrs Talbot's bubble asks the player to tap it, and the tap opens
	/// the estate's upgrade popup. UpgradeBuildingTutorialTrigger only fires while the estate is
	/// still level 1, so upgrading it ends the tutorial for good.
	/// </summary>
	public class StartUpgradeBuildingTutorialCommand : ICommand
	{
		public const string TextKey = "tutorial.upgrade_building_01";
		private const float ZoomNormalised = 0.5f;
		private const float PanSpeed = 1.5f;

		[Inject] public IBackButtonService BackButtonService { private get; set; }
		[Inject] public IsoItemStateService IsoItemStateService { private get; set; }
		[Inject] public IsoItemViewControllerService IsoItemViewControllerService { private get; set; }
		[Inject] public IslandIsometryController IslandIsometryController { private get; set; }
		[Inject] public IslandMovementController IslandMovementController { private get; set; }
		[Inject] public InjectionService InjectionService { private get; set; }
		[Inject] public SceneLoader SceneLoader { private get; set; }
		[Inject] public PopupLoader PopupLoader { private get; set; }

		private IsoItemState estate;
		private IsoItemViewController estateView;
		private UpgradeBuildingTutorialController tutorialController;

		public void Execute()
		{
			estate = IsoItemStateService.CurrentIsoItems.FindWithConfigId(FunnelConstants.EstateId).First();
			estateView = IsoItemViewControllerService.GetViewController(estate);

			BackButtonService.Disable();
			BackButtonService.IsLocked = true;
			InjectionService.Inject(new HideIslandSideUICommand()).Execute();

			InjectionService.Inject(new BlockTouchCommand()).Execute()
				.ContinueWith(() => Focus())
				.ContinueWith(() => SceneLoader.Load<UpgradeBuildingTutorialController>(typeof(UpgradeBuildingTutorialRoot), LoadSceneMode.Additive, true))
				.ContinueWith(controller => tutorialController = controller)
				.ContinueWith(() => tutorialController.FadeIn(TextKey))
				.ContinueWith(() => InjectionService.Inject(new AwaitTouchCommand(estateView.View.Item.bounds, IslandIsometryController.SceneRoot.IsoCamera)).Execute())
				.ContinueWith(() => Finish())
				.StartAndCatch();
		}

		private IEnumerator Focus()
		{
			IslandIsometryController.Zoom(ZoomNormalised, PanSpeed);
			return IslandMovementController.CenterAt(estate, PanSpeed).Yield();
		}

		/// <summary>
		/// The bubble fades and its scene unloads before the upgrade popup opens; touch and the back
		/// button come back once the popup is up.
		/// </summary>
		private IEnumerator Finish()
		{
			tutorialController.FadeOut();
			SceneLoader.Unload(typeof(UpgradeBuildingTutorialRoot));
			InjectionService.Inject(new ShowIslandUICommand()).Execute();

			return PopupLoader
				.Load<UpgradeBuildingPopupRoot, UpgradeBuildingPopupController>(true, controller => controller.Init(estate))
				.ContinueWith(() =>
				{
					InjectionService.Inject(new UnblockTouchCommand()).Execute();
					BackButtonService.IsLocked = false;
					BackButtonService.Enable();
				});
		}
	}
}
