/*
 * Holds public references to the start popup's widgets for StartSpotTheDifferenceController, which
 * fills the labels, wires the three buttons and shows either ActivePanel or FinishedPanel.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.SpotTheDifference
{
	public class StartSpotTheDifferenceRoot : SceneRoot<StartSpotTheDifferenceRoot,StartSpotTheDifferenceController>
{
	public GameObject ActivePanel;
	public GameObject FinishedPanel;
	
	
	public Button CloseButton;
	public Button PlayButton;
	public TextMeshProUGUI PlayButtonText;
	public Button ResetButton;
	public TextMeshProUGUI SceneIndexLabel;
	public TextMeshProUGUI SceneNameLabel;
	public TextMeshProUGUI ChapterLabel;

	public Image ScenePreview;
	public GameObject LoadingIndicatorContainer;
	public Image LoadingIndicator;

	public TextMeshProUGUI TriesLabel;
	public TextMeshProUGUI TierLabel;
	public TextMeshProUGUI TotalScoreLabel;
	/// <summary>
	/// Only the finished panel uses this score label; TotalScoreLabel serves the active panel.
	/// </summary>
	public TextMeshProUGUI TotalScoreFinishedLabel;
	
	public TextMeshProUGUI ResetTimeLabel;
}
}
