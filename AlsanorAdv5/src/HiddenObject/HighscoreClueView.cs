/*
 * Bundles the canvas, labels, button anchor, replay button, next-clue hint object and animator of
 * a highscore clue display.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Alsanor.Adv5.HiddenObject
{
	public class HighscoreClueView : MonoBehaviour
	{
		public Canvas Canvas;
		public TextMeshProUGUI Label;
		public TextMeshProUGUI ButtonNotificationLabel;
		public RectTransform ButtonPosition;
		public Button ReplayButton;
		public GameObject FindNextClueButtonHint;

		public Animator Animator;
	}
}
