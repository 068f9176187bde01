/*
 * Popup scene root for the consent popup. It holds the scroll rect, the five text fields that
 * ConsentPopupController fills, and the Accept button whose click completes the popup's wait.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5;
using TMPro;
using UnityEngine.UI;

public class ConsentPopupRoot : Alsanor.Adv5.Core.PopupSceneRoot<ConsentPopupRoot, ConsentPopupController>
{
	public ScrollRect ScrollRect;
	public TextMeshProUGUI ConsentTitleText;
	public TextMeshProUGUI ConsentHeaderText;
	public TextMeshProUGUI ConsentBodyText;
	public TextMeshProUGUI ConsentFooterText;
	public TextMeshProUGUI AcceptButtonText;
	public SimpleButton AcceptButton;
}
