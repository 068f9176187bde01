/*
 * Scene root exposing the character container, swap button and animation-name label for the
 * dialogue test.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Dialogues
{
	public class DialogueTestRoot : SceneRoot<DialogueTestRoot, DialogueTestController>
	{
		public Transform CharacterContainer;

		public Button SwapCharacterButton;
		public TextMeshProUGUI AnimationNameText;
	}
}
