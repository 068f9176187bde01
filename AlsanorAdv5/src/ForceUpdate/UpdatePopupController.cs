using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Loading;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.ForceUpdate
{
	/// <summary>
	/// Shown at start when this version is older than the oldest one the server still supports
	/// (SupportedVersionConfigService.NeedsUpdate): the only way on is the app store, so the popup
	/// cannot be closed. Where the store only has a newer version (CanUpdate), the popup offers
	/// it: the close button and the background close it and the start goes on. The
	/// player's id is shown for support.
	/// </summary>
	public class UpdatePopupController : SceneController<UpdatePopupController, UpdatePopupRoot>
	{
		private bool closed;

		[Inject]
		public SupportedVersionConfigService SupportedVersionConfigService { private get; set; }

		public override IEnumerator Init()
		{
			// The forced update's texts, else the optional one's.
			var optional = !SupportedVersionConfigService.NeedsUpdate();
			var kind = optional ? "optional_update" : "force_update";
			SceneRoot.Title.text = LocalisationService.GetText("popup." + kind + ".title");
			SceneRoot.Description.text = LocalisationService.GetText("popup." + kind + ".description");
			SceneRoot.ConfirmText.text = LocalisationService.GetText("popup." + kind + ".confirm");
			SceneRoot.SbsUserIdText.text = SBSUtil.FormattedUserId();
			SceneRoot.CloseButton.gameObject.SetActive(optional);
			AddListeners();
			if (optional)
			{
				SceneRoot.CloseButton.onClick.AddListener(Close);
				SceneRoot.Background.onClick.AddListener(OnBackgroundClick);
			}
			return base.Init();
		}

		/// <summary>
		/// Ends once the player has closed the optional update's popup.
		/// </summary>
		public IEnumerator WaitForClose()
		{
			while (!closed)
			{
				yield return null;
			}
		}

		protected override void AddListeners()
		{
			SceneRoot.ConfirmButton.onClick.AddListener(OpenStore);
		}

		protected override void RemoveListeners()
		{
			SceneRoot.ConfirmButton.onClick.RemoveListener(OpenStore);
			SceneRoot.CloseButton.onClick.RemoveListener(Close);
			SceneRoot.Background.onClick.RemoveListener(OnBackgroundClick);
			base.RemoveListeners();
		}

		private void OpenStore()
		{
			UrlUtil.OpenWindow("market://details?id=" + Application.identifier);
		}

		private void OnBackgroundClick(PointerEventData eventData)
		{
			Close();
		}

		private void Close()
		{
			closed = true;
		}
	}
}
