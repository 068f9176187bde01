using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Shared;

namespace Alsanor.Adv5.HiddenObject
{
	/// <summary>
	/// The hint button of a hidden-object round: while active, a press flies a hint marker from the
	/// button onto the first item still to find, counts the hint against the hint bonus and turns
	/// the button off until the hinted item is found and the cooldown has run; while off, a press
	/// makes the markers already shown pulse.
	/// </summary>
	public class HintButtonViewController : HintController
	{
		[Inject]
		public HiddenObjectSession Session { private get; set; }

		/// <summary>
		/// The round's scenes are looked up when the button is pressed: this controller is made
		/// while they load.
		/// </summary>
		[Inject]
		public SceneLoader SceneLoader { private get; set; }

		protected override void OnHintButton()
		{
			if (!HintButtonIsActive)
			{
				PulseHintObjects();
				return;
			}

			DisplayHint(GetStartPosition());
			if (ItemToHint != null)
			{
				SetHintButtonInactive();
				Session.UsedHint();
			}
		}

		/// <summary>
		/// The hint button's place seen through the scene camera, on the scene's plane.
		/// </summary>
		private Vector3 GetStartPosition()
		{
			var uiRoot = SceneLoader.GetLoadedController<HiddenObjectUIController>().SceneRoot;
			var screenPosition = RectTransformUtility.WorldToScreenPoint(uiRoot.Canvas.worldCamera,
				uiRoot.HintButton.HintButton.transform.position);
			var position = SceneLoader.GetLoadedController<HiddenObjectSceneController>().SceneRoot.Camera.ScreenToWorldPoint(screenPosition);
			position.z = 0f;
			return position;
		}
	}
}
