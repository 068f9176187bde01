/*
 * Holds the scene references the aviary context menu controller drives: the cancel button, five
 * action buttons, and the title, countdown body, level, flower and bird count texts.
 */
using TMPro;
using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Island
{
	public class ContextMenuAviaryView : MonoBehaviour
	{
		public SimpleButton CancelButton;
		public SimpleButton EggButton;
		public SimpleButton UpgradeButton;
		public SimpleButton HatchButton;
		public SimpleButton ReleaseButton;
		public SimpleButton WatchadButton;
		public TextMeshProUGUI TitleText;
		public TextMeshProUGUI BodyText;
		public TextMeshProUGUI LevelText;
		public TextMeshProUGUI FlowerText;
		public TextMeshProUGUI BirdsText;
	}
}
