/*
 * Starts a hidden-object scene after the tap-to-start prompt: hides the prompt, runs the
 * pinch-to-zoom and hint tutorial commands in sequence, and only then starts scoring, the bonus
 * bar, the UI and the tracking session. Finally it logs a breadcrumb with the scene id and sends a
 * start-of-round tracking event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Tutorial;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.HiddenObject
{
    public class StartSceneCommand : ICommand
    {
        [Inject]
        public SceneScoring SceneScoring
        { private get; set; }

        [Inject]
        public BonusBarViewController BonusBarViewController
        { private get; set; }

        [Inject]
        public HiddenObjectUIController HiddenObjectUIController
        { private get; set; }

        [Inject]
        public ITrackingService TrackingService
        { private get; set; }

        [Inject]
        public TrackingSession TrackingSession
        { private get; set; }

        [Inject]
        public HiddenObjectSession HiddenObjectSession
        { private get; set; }

        [Inject]
        public IErrorAnalyticsService ErrorAnalyticsService
        { private get; set; }

        [Inject]
        public HiddenObjectTapToStartController TapToStartController
        { private get; set; }

        [Inject]
        public InjectionService InjectionService
        { private get; set; }

        public void Execute()
        {
            TapToStartController.Hide();

            // OnComplete holds back the real scene start until both tutorial coroutines have
            // finished, in this order.
            InjectionService.Inject(new TryStartPinchToZoomTutorialCommand()).Execute()
                .ContinueWith(() => InjectionService.Inject(new TryStartHOHintTutorialCommand()).Execute())
                .OnComplete(() => ContinueSceneStart())
                .StartAndCatch();
        }

        private void ContinueSceneStart()
        {
            SceneScoring.Start();
            BonusBarViewController.Start();

            HiddenObjectUIController.Start();

            TrackingSession.Start(HiddenObjectSession.Scene);

            // Payload holds the session's total item count and the scene's stars; for example 12
            // items at 2 stars sends mobj 12 and s_lvl 2.
            var trackingEventData = new Dictionary<String, System.Object> {
                {"mobj", HiddenObjectSession.AllItems.Count()},
                {"s_lvl", HiddenObjectSession.Scene.Stars}
            };

            ErrorAnalyticsService.AddBreadcrumb("start scene: " + HiddenObjectSession.Scene.Id);
            TrackingService.Track("sor", trackingEventData);
        }

    }
}
