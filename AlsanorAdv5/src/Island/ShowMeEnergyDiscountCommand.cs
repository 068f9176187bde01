/*
 * Opens the scene browser at the latest chapter. When scenes are not already discounted, it also
 * chains a coroutine that waits for the scene browser controller, pauses a quarter second, and
 * then loads the energy discount popup. The chain is started with error catching, and Execute does
 * not wait for it.
 */
using System;
using UnityEngine;
using Alsanor.Coroutines;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.SceneBrowser;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Tutorial;
using EnergyDiscountPopupController = Alsanor.Adv5.SceneBrowser.EnergyDiscountPopupController;
using EnergyDiscountPopupRoot = Alsanor.Adv5.SceneBrowser.EnergyDiscountPopupRoot;
using Object = UnityEngine.Object;

namespace Alsanor.Adv5.Island
{
	public class ShowMeEnergyDiscountCommand : ICommand
	{
		private readonly RectTransform rectTransform;

		[Inject] 
		public EnergyStateService EnergyStateService { get; set; }

		[Inject]
		public InjectionService InjectionService { get; set; }

		[Inject]
		public PopupLoader PopupLoader { get; set; }

		public ShowMeEnergyDiscountCommand(RectTransform rectTransform)
		{
			this.rectTransform = rectTransform;
		}

		public void Execute()
		{
			InjectionService.Inject<ShowMeSceneBrowserLatestSceneCommand>(new ShowMeSceneBrowserLatestSceneCommand(rectTransform)).Execute();
            
			if (!EnergyStateService.AreScenesDiscounted())
			{
				// The inner ContinueWith runs first, waiting for SceneBrowserController and then
				// the quarter-second delay; the outer ContinueWith loads the popup after both
				// finish.
				Coroutines.Coroutines
					.ContinueWith(
						Coroutines.Coroutines
							.ContinueWith(
								InjectionService
									.Inject<WaitForSceneControllerCommand>(
										new WaitForSceneControllerCommand(typeof(SceneBrowserController))).Execute(),
								() => AwaitConstants.WaitQuaterSecond), () => PopupLoader
							.Load<EnergyDiscountPopupRoot, EnergyDiscountPopupController>(true,
								(controller) => controller.InitAndAwait(false)))
					.StartAndCatch<bool>();
			}
		}
	}
}
