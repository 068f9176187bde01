/*
 * Makes sure consent is in place at startup. When the feature switch is off it returns an empty
 * coroutine. Otherwise it runs HasConsentCommand and, only if that yields false, hides the loading
 * screen, shows the consent popup, records the consent and shows the loading screen again.
 */
using System.Collections;
using Alsanor.Adv5.Loading;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Start
{
	internal class CheckAndUpdateConsentCommand : ICommandAsync
	{
		[Inject] public PopupLoader PopupLoader { private get; set;}
		[Inject] public LoadingController LoadingController { private get; set; }
		[Inject] public InjectionService InjectionService { private get; set; }
		[Inject] public FeatureSwitchesConfigService FeatureSwitchesConfigService { private get; set; }

		public IEnumerator Execute()
		{
			if( !FeatureSwitchesConfigService.IsConsentCheckEnabled() )
			{
				return Coroutines.Coroutines.Empty();
			}

			return InjectionService.Inject<HasConsentCommand>(new HasConsentCommand() )
				.Execute().ContinueWith( hasConsent => !hasConsent ? ShowConsentPopup() : Coroutines.Coroutines.Empty() );
		}

		IEnumerator ShowConsentPopup()
		{
			// This local waiter is completed in the load callback only after InitAndAwait has
			// ended, so the later steps wait for the popup's whole flow, not just the load.
			WaitForCompletion waitForAccept = new WaitForCompletion();

			// The steps run in order: load the popup, await the waiter, run UpdateConsentCommand,
			// then display the loading screen again.
			return PopupLoader.Load<ConsentPopupRoot, ConsentPopupController>( true,
				controller => LoadingController.Hide().ContinueWith( () => controller.InitAndAwait() ).ContinueWith( () => waitForAccept.Complete() )
			).ContinueWith( () => waitForAccept.Await() ).ContinueWith( () => InjectionService.Inject<UpdateConsentCommand>( new UpdateConsentCommand() ).Execute() ).ContinueWith( () => LoadingController.Display() );
		}
	}
}
