/*
 * Shows the tap-to-start overlay. Init fills in the localized description. AcceptTouches disables
 * the back button, shows the overlay and waits for the start button. A press starts the scene and
 * re-enables the back button. Hide deactivates the overlay.
 */
using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.TimeAttack
{
    public class TimeAttackTapToStartController : SceneController<TimeAttackTapToStartController, TimeAttackTapToStartRoot>
    {
        [Inject]
        public IBackButtonService BackButtonService { get; private set; }

        public override IEnumerator Init()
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
            // The listener is removed first, so a second tap cannot start the scene twice.
            SceneRoot.StartButton.onClick.RemoveListener(OnStartButton);
            InjectionService.Inject(new StartSceneCommand()).Execute();
            BackButtonService.Enable(false);
        }
    }
}
