/*
 * Scene references for the drink selector; DrinkSelectorController slides MainPanel, fills the
 * texts, and wires CloseButton, TapOut and DebugResetTimerButton.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Cafe
{
	public class DrinkSelectorRoot : SceneRoot<DrinkSelectorRoot, DrinkSelectorController>
	{
		/// <summary>
		/// The controller slides this panel by its anchored x: 0 when hidden, -800 when shown.
		/// </summary>
		public RectTransform MainPanel;
		public Button CloseButton;

		[Header("Title")]
		public TextMeshProUGUI TitleText;
		public TextMeshProUGUI DescriptionText;

		[Header("Scroll View")]
		public PointerListener TapOut;
		public DraggableScrollRect ScrollRect;
		public DrinkSlotView DrinkSlotView;
		public DrinkLibrary DrinkLibrary;

		[Header("Dragging")]
		public Canvas Canvas;
		public DrinkDraggingView DrinkDraggingView;
		public RectTransform DropArea;
		
		[Header("Bottom Panel")]
		public TextMeshProUGUI CostText;
		public TextMeshProUGUI DrinksAvailableText;
		public TextMeshProUGUI OnlineText;
		public TextMeshProUGUI TimerText;
		/// <summary>
		/// Shown only in the CI environment, and only while drinks cannot be sent.
		/// </summary>
		public Button DebugResetTimerButton;
	}
}
