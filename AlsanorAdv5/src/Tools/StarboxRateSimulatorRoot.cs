/*
 * Holds the scene references the rate simulator controller drives. Three panels switch between
 * configuring, progress and results. Buttons, sliders, labels and a toggle set up a run. A result
 * label and a progress bar image show the outcome.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Tools
{
	public class StarboxRateSimulatorRoot : SceneRoot<StarboxRateSimulatorRoot, StarboxRateSimulatorController>
	{
		public GameObject ConfigurePanel;
		public GameObject ProgressPanel;
		public GameObject ResultPanel;

		public Button CloseButton;
		public Button ConsumeButton;

		public BetterSlider SampleSizeSlider;
		public BetterSlider CharacterCardsSlider;
		public BetterSlider BoxTypeSlider;
		public TextMeshProUGUI SampleSizeLabel;
		public TextMeshProUGUI CharacterCardsLabel;
		public TextMeshProUGUI BoxTypeLabel;
		public Toggle SeasonalRewardsToggle;

		public TextMeshProUGUI ResultLabel;

		public Image ProgressBar;
	}
}
