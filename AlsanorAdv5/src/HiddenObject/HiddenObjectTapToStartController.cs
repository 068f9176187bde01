/*
 * Shows the tap-to-start screen with localised text; once touches are accepted, the start button
 * or back button runs the start scene command.
 */
using System.Collections;
using UnityEngine.Events;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.HiddenObject
{
	public class HiddenObjectTapToStartController : SceneController<HiddenObjectTapToStartController,
		HiddenObjectTapToStartRoot>, IBackButtonHandler
	{
		public override IEnumerator Init()
		{
			SceneRoot.DescriptionText.text = LocalisationService.GetText("ho.tap_to_start.body");
			return base.Init();
		}

		public void AcceptTouches()
		{
			SceneRoot.gameObject.SetActive(true);
			SceneRoot.StartButton.onClick.AddListener(OnStartButton);
		}

		public void Hide()
		{
			SceneRoot.gameObject.SetActive(false);
		}

		public void OnBackButton()
		{
			// Back acts like the start button.
			Start();
		}

		private void OnStartButton()
		{
			Start();
		}

		private void Start()
		{
			// Removing the listener here pairs with AcceptTouches, which adds it again on each
			// call.
			SceneRoot.StartButton.onClick.RemoveListener(OnStartButton);
			InjectionService.Inject(new StartSceneCommand()).Execute();
		}
	}
}
