/*
 * Base controller for a pause overlay scene. Init fills the localised texts, sets the music and
 * effects sliders from the current volumes, and hooks the buttons, then hands off to the base
 * Init. Resume and the back button hide the overlay. Quit stops the music, shows the loading
 * screen and then loads the island scene in Single mode, which replaces the loaded scenes.
 */
using System;
using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using UnityEngine.SceneManagement;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Loading;
using Alsanor.Coroutines;
using Alsanor.Coroutines.IEnumeratorExtension;
using UnityEngine.UI;
using TMPro;

namespace Alsanor.Adv5.Shared
{
	public abstract class PauseController<TSceneController, TSceneRoot>
		: SceneController<TSceneController, TSceneRoot>
		, IBackButtonHandler
		where TSceneController : PauseController<TSceneController, TSceneRoot>
		where TSceneRoot : PauseRoot<TSceneRoot, TSceneController>
	{
		protected PauseController()
		{
		}

		[Inject]
		public LoadingController LoadingController { get; set; }

		public override IEnumerator Init()
		{
			InitTexts();
			InitSoundSliders();
			AddListeners();

			// The overlay is set up before base.Init runs.
			return base.Init();
		}

		public void Display()
		{
			SceneRoot.gameObject.SetActive(true);
		}

		public void HideQuitButton()
		{
			SceneRoot.QuitButton.gameObject.SetActive(false);
		}

		protected virtual void InitTexts()
		{
			SceneRoot.TitleText.text = LocalisationService.GetText("ho.pause.title");
			SceneRoot.ResumeButtonText.text = LocalisationService.GetText("ho.pause.resume_button");
			SceneRoot.QuitButtonText.text = LocalisationService.GetText("ho.pause.quit_button");
			SceneRoot.MusicLabel.text = LocalisationService.GetText("popup.settings.music");
			SceneRoot.SfxLabel.text = LocalisationService.GetText("popup.settings.sound");
		}

		private void InitSoundSliders()
		{
			// The slider position is the volume scaled by maxValue, e.g. a volume of 0.5 with
			// maxValue 10 gives 5.
			SceneRoot.MusicSlider.value = AudioService.MusicVolume * SceneRoot.MusicSlider.maxValue;
			SceneRoot.SFXSlider.value = AudioService.SFXVolume * SceneRoot.SFXSlider.maxValue;
			// Volumes are applied only when a slider is released, not on each value change while
			// dragging.
			SceneRoot.MusicSlider.onSliderReleased.AddListener(OnMusicSliderReleased);
			SceneRoot.SFXSlider.onSliderReleased.AddListener(OnFxSliderReleased);
		}

		private void AddListeners()
		{
			SceneRoot.ResumeButton.onClick.AddListener(OnResumeButton);
			SceneRoot.QuitButton.onClick.AddListener(OnQuitButton);
		}

		protected virtual void OnResumeButton()
		{
			SceneRoot.gameObject.SetActive(false);
		}

		protected virtual void OnQuitButton()
		{
			AudioService.StopMusic();
			// The island scene load is chained after the loading display, so the loading screen is
			// up before the switch.
			LoadingController
				.Display(false, 0.2f)
				.ContinueWith(() => SceneLoader.Load<IslandController>(typeof(IslandRoot), LoadSceneMode.Single, false))
				.StartAndCatch();
		}

		public void OnBackButton()
		{
			// The back button acts exactly like Resume.
			OnResumeButton();
		}

		private void OnMusicSliderReleased(float value)
		{
			// This reverses the scaling done in InitSoundSliders, e.g. 5 / 10 = 0.5. The setter is
			// skipped when the volume has not changed.
			var newVolume = value / SceneRoot.MusicSlider.maxValue;
			if (newVolume != AudioService.MusicVolume)
			{
				AudioService.SetMusicVolume(newVolume);
			}
		}

		private void OnFxSliderReleased(float value)
		{
			var newVolume = value / SceneRoot.SFXSlider.maxValue;
			if (newVolume != AudioService.SFXVolume)
			{
				AudioService.SetSfxVolume(newVolume);
			}
		}
	}
}
