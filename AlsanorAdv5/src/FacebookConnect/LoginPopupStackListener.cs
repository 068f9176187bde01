/*
 * Blurs the UI when the popup stack goes from empty to non-empty and unblurs it when the stack
 * empties again.
 */
using Alsanor.Adv5.Core;
using System;

namespace Alsanor.Adv5.FacebookConnect
{
	/// <summary>
	/// Adjusts the blur for the LoginPopup.
	/// </summary>
	public class LoginPopupStackListener : IPopupStackListener
	{
		bool isPopupActive;

		[Inject]
		public BlurController BlurController { private get; set; }

		public void OnStackChanged(Type topEntryType) {
			// The flag lets a second popup pushed on top skip a repeat Blur call.
			if (topEntryType != null && !isPopupActive) {
				isPopupActive = true;
				BlurController.Blur(BlurCamera.UI, topEntryType, null);
			} else if (topEntryType == null && isPopupActive) {
				isPopupActive = false;
				BlurController.Unblur();
			}
		}
	}
}
