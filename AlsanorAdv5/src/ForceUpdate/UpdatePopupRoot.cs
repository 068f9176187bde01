/*
 * Scene root holding the inspector-assigned references for an update popup: background sprite, raw
 * and blurred images, title, description, confirm and SbsUserIdText texts, confirm and close
 * buttons, a background pointer listener and the main panel's RectTransform.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Tween = DG.Tweening.Tween;

namespace Alsanor.Adv5.ForceUpdate
{
	public class UpdatePopupRoot : SceneRoot<UpdatePopupRoot, UpdatePopupController>
	{
		[SerializeField]
		public Sprite BackgroundSprite;
		[SerializeField]
		public RawImage BackgroundImage;
		[SerializeField]
		public BlurredRawImage BlurredRawImage;
		[SerializeField]
		public TextMeshProUGUI Title;
		[SerializeField]
		public TextMeshProUGUI Description;
		[SerializeField]
		public TextMeshProUGUI ConfirmText;
		[SerializeField]
		public TextMeshProUGUI SbsUserIdText;
		[SerializeField]
		public Button ConfirmButton;
		[SerializeField]
		public Button CloseButton;
		[SerializeField]
		public PointerListener Background;
		[SerializeField]
		public RectTransform MainPanelTransform;
	}
}
