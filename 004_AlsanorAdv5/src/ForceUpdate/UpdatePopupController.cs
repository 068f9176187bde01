using System.Collections;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Loading;

namespace Alsanor.Adv5.ForceUpdate
{
	/// <summary>
	/// Shown at start when this version is older than the oldest one the server still supports
	/// (SupportedVersionConfigService.NeedsUpdate): the only way on is the app store, so the popup
	/// cannot be closed. The player's id is shown for support.
	/// </summary>
	public class UpdatePopupController : SceneController<UpdatePopupController, UpdatePopupRoot>
	{
		public override IEnumerator Init()
		{
			SceneRoot.Title.text = LocalisationService.GetText("popup.force_update.title");
			SceneRoot.Description.text = LocalisationService.GetText("popup.force_update.description");
			SceneRoot.ConfirmText.text = LocalisationService.GetText("popup.force_update.confirm");
			SceneRoot.SbsUserIdText.text = SBSUtil.FormattedUserId();
			SceneRoot.CloseButton.gameObject.SetActive(false);
			AddListeners();
			return base.Init();
		}

		protected override void AddListeners()
		{
			SceneRoot.ConfirmButton.onClick.AddListener(OpenStore);
		}

		protected override void RemoveListeners()
		{
			SceneRoot.ConfirmButton.onClick.RemoveListener(OpenStore);
			base.RemoveListeners();
		}

		private void OpenStore()
		{
			UrlUtil.OpenWindow("market://details?id=" + Application.identifier);
		}
	}
}
