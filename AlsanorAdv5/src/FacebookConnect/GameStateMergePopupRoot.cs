/*
 * Holds no logic. It only exposes the popup's scene objects as public fields, which Unity fills
 * from the inspector, and ties them to GameStateMergePopupController through the generic
 * PopupSceneRoot base.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Core.UI;
using Alsanor.Lambda;
using Button = UnityEngine.UI.Button;

namespace Alsanor.Adv5.FacebookConnect
{
	public class GameStateMergePopupRoot : PopupSceneRoot<GameStateMergePopupRoot, GameStateMergePopupController>
	{
		// PARAMS
		public CanvasGroup ChoiceTextGroup;
		public Sprite OrangeButtonSprite;
		public Sprite GreenButtonSprite;

		public TextMeshProUGUI TitleText;
		public TextMeshProUGUI BodyText;

		/// <summary>
		/// Both sides use the same card type, so the two states are shown in the same layout.
		/// </summary>
		public GameStateMergeCard LocalCard;
		public GameStateMergeCard RemoteCard;
		public ConfirmationScreenView ConfirmationScreen;

		public GameObject Spinner;
		public Button HelpButton;
	}
}
