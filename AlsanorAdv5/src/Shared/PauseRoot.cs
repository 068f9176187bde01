/*
 * Holds the UI references that PauseController uses. The title and label texts are filled in
 * InitTexts, the buttons get click listeners, and the sliders map to volumes through their
 * maxValue. HideQuitButton deactivates QuitButton's game object.
 */
using Alsanor.Adv5.Core;
using UnityEngine;
using Alsanor.Adv5.Island;
using UnityEngine.SceneManagement;
using Alsanor.Coroutines;
using Alsanor.Coroutines.IEnumeratorExtension;
using UnityEngine.UI;
using TMPro;

namespace Alsanor.Adv5.Shared
{
	public class PauseRoot<TSceneRoot, TSceneController> : SceneRoot<TSceneRoot, TSceneController>
		where TSceneRoot : SceneRoot<TSceneRoot, TSceneController>
		where TSceneController : SceneController<TSceneController, TSceneRoot>
	{
		public TextMeshProUGUI TitleText;
		public Button ResumeButton;
		public TextMeshProUGUI ResumeButtonText;
		public Button QuitButton;
		public TextMeshProUGUI QuitButtonText;
		public TextMeshProUGUI MusicLabel;
		public TextMeshProUGUI SfxLabel;
		/// <summary>
		/// PauseController scales these sliders' values by maxValue, so volumes stay in the 0 to 1
		/// range whatever maxValue is.
		/// </summary>
		public BetterSlider MusicSlider;
		public BetterSlider SFXSlider;
	};
}
