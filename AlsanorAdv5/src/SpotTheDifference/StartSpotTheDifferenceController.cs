/*
 * Drives the popup that starts a spot-the-difference scene. Init shows the energy HUD, blurs the
 * cameras and calls Setup. Setup reads the current scene and tier from the state service, wires
 * the close, play and reset buttons and fills the labels. With a scene configured, the active
 * panel shows and a thumbnail download starts as a cancellable future; otherwise the finished
 * panel shows only the score. Close cancels that download, restores the island HUD and unblurs,
 * and Play spends energy inside a game-state save before running either the time-attack or the
 * scene command.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.OutOfEnergy;
using Alsanor.Adv5.SceneBrowser;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Services.SpotTheDifference;
using Alsanor.Adv5.TimeAttack;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.SpotTheDifference
{
	public class StartSpotTheDifferenceController : SceneController<StartSpotTheDifferenceController,StartSpotTheDifferenceRoot>
{
	/// <summary>
	/// Cached by Setup and passed unchanged, with sceneId, to PlaySpotTheDifferenceSceneCommand.
	/// </summary>
	private int tier;
	private string sceneId;
	/// <summary>
	/// Handle to the running thumbnail chain, kept so Close can cancel and dispose it.
	/// </summary>
	private Future<object> thumbnailDownloadFuture;
	private SceneConfig sceneConfig;
	
	[Inject] public BlurController BlurController { private get; set; }
	[Inject] public SpotTheDifferenceConfigService SpotTheDifferenceConfigService { private get; set; }
	[Inject] public SpotTheDifferenceStateService SpotTheDifferenceStateService { private get; set; }
	[Inject] public SceneConfigService SceneConfigService { private get; set; }
	[Inject] public EnergyStateService EnergyStateService { private get; set; }
	[Inject] public HudController HudController { private get; set; }
	[Inject] public IGameStateService GameStateService { private get; set; }
	[Inject] public TimeAttackConfigService TimeAttackConfigService { private get; set; }

	public override IEnumerator Init()
	{
		HudController.Display(HudGroupType.EnergyReward);
		BlurController.Blur(BlurCamera.All, this.GetType());
		Setup();
		
		SceneRoot.gameObject.SetActive(true);
		return Coroutines.Coroutines.Empty();
	}

	void Setup()
	{
		sceneId = SpotTheDifferenceStateService.GetCurrentSceneId();
		// A null or empty scene id leaves sceneConfig null, which makes SetupScenePreview show the
		// finished panel instead of the active one.
		sceneConfig = sceneId.IsNullOrEmpty() ? null : SceneConfigService.GetConfig(sceneId);
		tier = SpotTheDifferenceStateService.GetCurrentTier();

		SceneRoot.CloseButton.onClick.AddListener(Close);
		SceneRoot.PlayButton.onClick.AddListener(Play);
		SceneRoot.ResetButton.onClick.AddListener(Reset);

		SceneRoot.PlayButtonText.text = LocalisationService.GetText("popup.scene_browser.play_button", "icon_energy", TextMeshProConstants.Energy.ToFormattedString(), "amount", EnergyStateService.GetEnergyPerScene());
		// Remaining time is the event duration minus the time since the last reset; e.g. a 72-hour
		// duration with a reset 30 hours ago shows 42 hours.
		SceneRoot.ResetTimeLabel.text = $"Time left: {LocalisationService.GetShortLocalizedTimeSpan(SpotTheDifferenceConstants.EventDuration - (Scheduler.UtcNow - SpotTheDifferenceStateService.State.LastReset))}";
		SetupScenePreview();
	}

	void SetupScenePreview()
	{
		if (sceneConfig != null)
		{
			SceneRoot.ActivePanel.SetActive(true);
			SceneRoot.FinishedPanel.SetActive(false);

			// Scene index and tier are zero-based in state and shown one-based, e.g. index 2 of 10
			// reads "3/10" and tier 0 reads "Tier: 1/12".
			SceneRoot.SceneIndexLabel.text = $"{SpotTheDifferenceStateService.GetCurrentSceneIndex() + 1}/{SpotTheDifferenceConfigService.GetScenesCount()}";
			SceneRoot.SceneNameLabel.text = $"Scene {sceneConfig.GetSceneNumber()} - {LocalisationService.GetSceneName(SpotTheDifferenceStateService.GetCurrentSceneId())}";
			SceneRoot.ChapterLabel.text = $"Chapter {sceneConfig.ChapterNumber}";
			SceneRoot.TriesLabel.text = $"Tries left: {SpotTheDifferenceStateService.GetRemainingTries()}";
			SceneRoot.TierLabel.text = $"Tier: {SpotTheDifferenceStateService.GetCurrentTier() + 1}/{12}";
			SceneRoot.TotalScoreLabel.text = $"Score: {SpotTheDifferenceStateService.GetTotalScore()}";

			thumbnailDownloadFuture = DownloadThumbnail().StartAndCatch();
		}
		else
		{
			SceneRoot.ActivePanel.SetActive(false);
			SceneRoot.FinishedPanel.SetActive(true);

			SceneRoot.TotalScoreFinishedLabel.text = $"Score: {SpotTheDifferenceStateService.GetTotalScore()}";
		}
	}

	/// <summary>
	/// Clears the preview and shows the loading indicator, then runs the download command and puts
	/// the returned sprite in the preview. It then sets the preview's color to white and hides the
	/// indicator, each step waiting for the previous one.
	/// </summary>
	IEnumerator DownloadThumbnail()
	{
		return SetThumbnail(null)
				.ContinueWith(() => { SceneRoot.LoadingIndicatorContainer.SetActive(true); })
				.ContinueWith(() => InjectionService.Inject(new DownloadSceneThumbnailCommand(sceneConfig, SceneRoot.LoadingIndicator)).Execute())
				.ContinueWith(sprite => SetThumbnail(sprite))
				.ContinueWith(() =>
				{
					var color = Color.white;
					SceneRoot.ScenePreview.color = color;
					return color;
				})
				.ContinueWith(() => { SceneRoot.LoadingIndicatorContainer.SetActive(false); });
	}

	IEnumerator SetThumbnail(Sprite sprite)
	{
		SceneRoot.ScenePreview.sprite = sprite;
		return Coroutines.Coroutines.Empty();
	}

	void Reset()
	{
		GameStateService.Save(() =>
		{
			SpotTheDifferenceStateService.Reset();
		});
		// Setup adds the three button listeners again, so the current ones are removed first.
		RemoveListeners();
		Setup();
	}

	void Close()
	{
		if (thumbnailDownloadFuture != null)
		{
			thumbnailDownloadFuture.Cancel();
		}
		thumbnailDownloadFuture.SafeDispose();
		thumbnailDownloadFuture = null;
		
		HudController.Display(HudGroupType.Island);
		RemoveListeners();
		SceneRoot.gameObject.SetActive(false);
		BlurController.Unblur();
	}

	void Play()
	{
		// With a negative current scene index Play does nothing, not even closing the popup.
		if (SpotTheDifferenceStateService.GetCurrentSceneIndex() < 0)
		{
			return;
		}
		
		Close();
		
		// The dev time-attack flag selects the time-attack cost and command; otherwise the cost is
		// the configured energy per scene.
		int energyCost = PlayerPrefsUtil.GetBool(PlayerPrefsConstants.TimeAttackModeDev)
			? TimeAttackConfigService.GeneralConfig().EnergyPerGameplay
			: EnergyStateService.GetEnergyPerScene();	
		
		// The popup is already closed here; without enough energy the out-of-energy popup opens,
		// anchored on the play button, and no energy is spent.
		if (!EnergyStateService.HasEnoughEnergyToPlayScene(energyCost))
		{
			DisplayOutOfEnergyPopup(SceneRoot.PlayButton.GetComponent<RectTransform>());
			return;
		}

		// Energy is consumed inside a game-state save before the gameplay command runs.
		GameStateService.Save(() =>
		{
			EnergyStateService.ConsumeEnergy(energyCost);
		});

		// Reads the same dev flag again so the command matches the cost chosen above.
		if (PlayerPrefsUtil.GetBool(PlayerPrefsConstants.TimeAttackModeDev))
		{
			InjectionService.Inject(new PlayTimeAttackCommand()).Execute();
		}
		else
		{
			InjectionService.Inject(new PlaySpotTheDifferenceSceneCommand(sceneId, tier)).Execute();
		}
	}

	void DisplayOutOfEnergyPopup(RectTransform button)
	{
		InjectionService.Inject(new OpenOutOfEnergyPopupCommand(button, OutOfEnergyFunnelSource.SpotTheDifference)).Execute();
	}
}
}
