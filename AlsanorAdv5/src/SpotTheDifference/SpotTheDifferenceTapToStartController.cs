/*
 * Shows the tap-to-start overlay. Init sets its localised text, and AcceptTouches disables the
 * back button, shows the overlay and listens for the start button. The first press removes that
 * listener, runs StartSceneCommand and re-enables the back button. Hide only deactivates the
 * overlay.
 */
using Alsanor.Adv5.Core;
using TMPro;
using UnityEngine.UI;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.SpotTheDifference
{
    public class SpotTheDifferenceTapToStartController : SceneController<SpotTheDifferenceTapToStartController, SpotTheDifferenceTapToStartRoot>
    {
        [Inject]
        public IBackButtonService BackButtonService { get; private set; }

        public override System.Collections.IEnumerator Init()
        {
            SceneRoot.DescriptionText.text = LocalisationService.GetText("ho.tap_to_start.body");
            return base.Init();
        }

        public void AcceptTouches()
        {
            BackButtonService.Disable(false);
            SceneRoot.gameObject.SetActive(true);
            SceneRoot.StartButton.onClick.AddListener(OnStartButton);
        }

        public void Hide()
        {
            SceneRoot.gameObject.SetActive(false);
        }

        private void OnStartButton()
        {
            // Removed first so that a second press cannot start the scene again.
            SceneRoot.StartButton.onClick.RemoveListener(OnStartButton);
            InjectionService.Inject<StartSceneCommand>(new StartSceneCommand()).Execute();
            BackButtonService.Enable(false);
        }
    }
}
