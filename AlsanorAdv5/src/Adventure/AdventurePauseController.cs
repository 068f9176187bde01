/*
 * Pause screen for an adventure scene: the root adds a skip button and its label, and the
 * controller layers scene work on top of the generic pause flow. Init decides whether skipping is
 * offered, and the resume, quit and skip handlers each touch the adventure session, UI or
 * analytics around the base pause logic.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Shared;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

namespace Alsanor.Adv5.Adventure
{
    public class AdventurePauseRoot : PauseRoot<AdventurePauseRoot, AdventurePauseController>
    {
        public Button SkipButton;
        public TextMeshProUGUI SkipButtonText;
    }

    public class AdventurePauseController : PauseController<AdventurePauseController, AdventurePauseRoot>
    {
        [Inject]
        public AdventureUIController AdventureUIController { private get; set; }

        [Inject]
        public AdventureController AdventureController { private get; set; }

        [Inject]
        public AdventureSession AdventureSession { private get; set; }

        [Inject]
        public IBackButtonService BackButtonService { private get; set; }

        public override IEnumerator Init()
        {
            // Skip is wired only in the CI environment. Elsewhere the button is hidden, so
            // OnSkipButton cannot be reached through it.
            if (AppEnvironment.GetCurrent() == AppEnvironment.CI)
            {
                SceneRoot.SkipButton.onClick.AddListener(OnSkipButton);
            }
            else
            {
                SceneRoot.SkipButton.gameObject.SetActive(false);
            }

            return base.Init();
        }

        protected override void InitTexts()
        {
            SceneRoot.SkipButtonText.text = LocalisationService.GetText("popup.advscene.pause.skip_button");
            base.InitTexts();
        }

        /// <summary>
        /// Back-button handling is turned off and the pause root hidden before the completion
        /// command runs. The command is injected before Execute so that its dependencies are set.
        /// </summary>
        private void OnSkipButton()
        {
            BackButtonService.Disable(false);
            TrackSkip();
            SceneRoot.gameObject.SetActive(false);

            InjectionService.
                Inject(new CompleteAdventureSceneCommand()).Execute();
        }

        private void TrackSkip()
        {
            Dictionary<string, object> properties = new Dictionary<string, object>
            {
                {"user_action", "adv_skip"},
                {"stype", AdventureController.SceneConfig.SceneId}
            };
            TrackingService.Track("ui_usage", properties);
        }

        /// <summary>
        /// The session resumes and the UI comes back before the base resume handling runs.
        /// </summary>
        protected override void OnResumeButton()
        {
            AdventureSession.Resume();
            AdventureUIController.ShowUI();
            base.OnResumeButton();
        }

        /// <summary>
        /// Base quit handling runs first, then the breadcrumb and the Quit round-end tracking.
        /// </summary>
        protected override void OnQuitButton()
        {
            base.OnQuitButton();
            ErrorAnalyticsService.AddBreadcrumb($"quit scene: {AdventureController.SceneConfig.SceneId}");
            AdventureSession.SendRoundEndTracking(SceneOutcome.Quit);
        }
    }
}
