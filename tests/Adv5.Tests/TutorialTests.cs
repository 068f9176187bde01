/*
 * Each test boots the game through StartGame, and calling it again later in a test reloads
 * whatever the previous save wrote. Commands are built through injectionService so that the binder
 * supplies their dependencies. Commands that return a coroutine are driven in one of two ways: Run
 * waits for their result directly, while Coroutines.Start lets Engine frame pumping and simulated
 * taps move them along. The helpers build what a blank scene lacks: the overlay's spawn pool, and
 * a dot sequence view whose two bars are wired by hand.
 */
using System;
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Landmark;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Tutorial;
using Alsanor.Coroutines;
using PathologicalGames;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Assert = Xunit.Assert;

namespace Adv5.Tests
{
    /// <summary>
    /// The tutorials through the game's own commands, joined by the program's binder: the funnel's
    /// step moving on and saved with the game, the taps a tutorial waits for over the touch
    /// overlay, the funnel's touch blocker, and a landmark's step completing as its bars fill.
    /// </summary>
    public partial class TutorialTests : TestGame
    {
        /// <summary>
        /// Every StartGame passes this same instant to the scheduler, so a reload sees the same
        /// clock as the first start.
        /// </summary>
        private static readonly DateTime Start = new DateTime(2026, 3, 1, 9, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Binding is done in StartGame through SetupBinding after every Engine.Reset, so each
        /// restart gets freshly bound services.
        /// </summary>
        public TutorialTests() : base(bind: false)
        {
        }

        [Fact]
        public void TheFunnelStepMovesOnAndIsSavedWithTheGame()
        {
            StartGame();
            var tutorial = Get<TutorialStateService>();
            Assert.True(tutorial.IsInGuidedFunnel(), "a new player starts in the guided funnel");

            // UnlockSeasonStep takes the player out of the guided funnel but still counts as a
            // tutorial, as the next asserts check.
            injectionService.Inject(new UpdateTutorialStepCommand(FunnelConstants.UnlockSeasonStep)).Execute();
            Assert.Equal(FunnelConstants.UnlockSeasonStep, tutorial.GetCurrentStep());
            Assert.False(tutorial.IsInGuidedFunnel());
            Assert.True(tutorial.IsInTutorial());
            // Run drives the save to completion and returns its bool, which is false when the save
            // failed.
            Assert.True(Run(Get<IGameStateService>().ForceSaveGameState().Await()), "the save did not reach the server");

            // This second start resets the engine and reloads state, so the step can only come
            // from the save. Services are fetched again with Get rather than through the earlier
            // reference.
            StartGame();
            Assert.Equal(FunnelConstants.UnlockSeasonStep, Get<TutorialStateService>().GetCurrentStep());

            // An empty step ends the funnel, and that is saved too.
            injectionService.Inject(new UpdateTutorialStepCommand(string.Empty)).Execute();
            // Each check fetches the service anew with Get, so it reads the state after the empty
            // step.
            Assert.False(Get<TutorialStateService>().IsInTutorial());
            Assert.True(Run(Get<IGameStateService>().ForceSaveGameState().Await()));
            StartGame();
            Assert.False(Get<TutorialStateService>().IsInTutorial());
        }

        [Fact]
        public void ATutorialGoesOnOnlyOnceItsTargetIsTapped()
        {
            StartGame();
            BlockTouch();
            // The Animator matters because the test later reads its Pressed bool to confirm the
            // covered button looks pressed.
            var target = new GameObject("PlayButton", typeof(RectTransform), typeof(Animator));

            var future = Coroutines.Start(injectionService.Inject(
                new AwaitTouchCommand(target.transform, target.GetComponent<Animator>())).Execute());
            Engine.RunFrames(5);
            // A tap on the target itself is the negative case: only the overlay's spawned button
            // may let the command go on.
            EventSystem.Tap(target);
            Engine.RunFrames(2);
            Assert.False(future.IsCompleted, "the tutorial went on without a tap on the overlay");

            var overlayButton = SpawnedOverlayButton();
            Assert.True(EventSystem.Tap(overlayButton));
            // RunUntil's result is asserted so that a command which never finishes fails the test
            // instead of passing silently.
            Assert.True(Engine.RunUntil(() => future.IsCompleted, 30));
            Assert.Null(future.Error);
            Assert.True(target.GetComponent<Animator>().GetBool("Pressed"), "the covered button looks pressed");
            Assert.False(overlayButton.activeSelf, "the overlay's button is taken away after the tap");

            // Without a target any tap on the screen goes on.
            future = Coroutines.Start(injectionService.Inject(new AwaitTouchCommand()).Execute());
            Engine.RunFrames(3);
            Assert.False(future.IsCompleted);
            Assert.True(EventSystem.Tap(SpawnedOverlayButton()));
            Assert.True(Engine.RunUntil(() => future.IsCompleted, 30));
            Assert.Null(future.Error);
        }

        [Fact]
        public void TheFunnelsTouchBlockerWaitsForItsTargetAndUnblocksAndBlocksAgain()
        {
            StartGame();
            // The overlay is loaded through SceneLoader directly, and loading alone already leaves
            // its root active.
            var controller = Run(Get<SceneLoader>().Load<FunnelTouchOverlayController>(typeof(FunnelTouchOverlayRoot)));
            var overlay = controller.SceneRoot.gameObject;
            Assert.True(overlay.activeSelf, "the funnel blocks touch once its overlay is loaded");

            var target = new GameObject("MasteryBox", typeof(RectTransform));
            var future = Coroutines.Start(controller.InitAndAwaitTouch((RectTransform) target.transform));
            Engine.RunFrames(3);
            Assert.False(future.IsCompleted);
            var button = controller.SceneRoot.ButtonTemplate.gameObject;
            Assert.True(button.activeInHierarchy);
            Assert.True(EventSystem.Tap(button));
            Assert.True(Engine.RunUntil(() => future.IsCompleted, 30));
            Assert.False(button.activeSelf);
            // The tap hides only the button. The root stays active until
            // UnblockTouchInFunnelCommand deactivates it.
            Assert.True(overlay.activeSelf, "touch stays blocked after the awaited tap");

            injectionService.Inject(new UnblockTouchInFunnelCommand()).Execute();
            Assert.False(overlay.activeSelf);

            // Blocking again returns a coroutine, so Run drives it. The Assert.Same below checks
            // that the already loaded controller was reused rather than replaced.
            Run(injectionService.Inject(new BlockTouchInFunnelCommand()).Execute());
            Assert.True(overlay.activeSelf);
            Assert.Same(controller, Get<FunnelTouchOverlayController>());
        }

        [Fact]
        public void ALandmarkStepCompletesWhenItsSecondBarFills()
        {
            StartGame();
            var view = NewDotView();
            var step = injectionService.Inject(new DotSequenceController());
            step.Init(view);
            // With BarProgress at 0 nothing is filled yet, so Bar1 is next. Under Renovate it
            // glows in its GlowRenovate color, which NewBar sets to green.
            var state = new SequenceState {Id = LandmarkConstants.LighthouseId, Index = 1, Flowers = 30, BarProgress = 0, Highlight = SequenceHighlightType.Renovate};

            step.Update(state, 0);
            Assert.Equal(0f, view.Bar1.Fill.fillAmount);
            Assert.True(view.Bar1.Glow.gameObject.activeSelf, "the bar to fill next glows");
            Assert.Equal(view.Bar1.GlowRenovate, view.Bar1.Glow.color);
            Assert.False(view.Checkmark.activeSelf);

            // The first bar fills: the step is not complete yet.
            state.BarProgress++;
            // AnimateBarProgress reports whether the step has just completed. At BarProgress 1 of
            // two bars it returns false.
            Assert.False(Run(step.AnimateBarProgress()));
            Assert.Equal(1f, view.Bar1.Fill.fillAmount);
            Assert.True(view.Bar2.Glow.gameObject.activeSelf);

            // A video ad fills the second one and completes the step.
            state.Highlight = SequenceHighlightType.VideoAd;
            step.Update(state, 0);
            Assert.Equal(view.Bar2.GlowVideoAd, view.Bar2.Glow.color);
            state.BarProgress++;
            // BarProgress 2 fills Bar2 and completes the step, so the result is true.
            Assert.True(Run(step.AnimateBarProgress()));
            Assert.Equal(1f, view.Bar2.Fill.fillAmount);
            // The checkmark and the hidden flower text appear only after another Update, not from
            // the animation itself.
            step.Update(state, 0);
            Assert.True(view.Checkmark.activeSelf, "a complete step shows its checkmark");
            Assert.False(view.FlowerText.gameObject.activeSelf);
            // The focus anchor is now FocusPoints[1], the second bar's transform.
            Assert.Same(view.FocusPoints[1], step.GetFocusAnchor());
        }

        /// <summary>
        /// The touch overlay as BlockTouchCommand loads it at a tutorial's start, with what its
        /// prefab holds and the engine's blank scene does not: the "TouchOverlay" pool of buttons.
        /// </summary>
        private void BlockTouch()
        {
            var pool = new GameObject("TouchOverlay").AddComponent<SpawnPool>();
            // DontDestroyOnLoad keeps the pool alive across scene loads, so later lookups can
            // still find it.
            UnityEngine.Object.DontDestroyOnLoad(pool.gameObject);
            Run(injectionService.Inject(new BlockTouchCommand()).Execute());
        }

        /// <summary>
        /// Returns the first active child of the "TouchOverlay" pool. Inactive children count as
        /// taken away, which is why the earlier test asserts activeSelf is false after a tap. If no
        /// child is active, it throws.
        /// </summary>
        private static GameObject SpawnedOverlayButton()
        {
            var pool = PoolManager.Pools["TouchOverlay"].transform;
            for (var i = 0; i < pool.childCount; i++)
            {
                if (pool.GetChild(i).gameObject.activeSelf)
                {
                    return pool.GetChild(i).gameObject;
                }
            }

            throw new InvalidOperationException("no overlay button is shown");
        }

        private static DotSequenceView NewDotView()
        {
            var view = new GameObject("DotSequenceView", typeof(RectTransform)).AddComponent<DotSequenceView>();
            view.Title = Child<TextMeshProUGUI>(view, "Title");
            view.FlowerText = Child<TextMeshProUGUI>(view, "FlowerText");
            view.Checkmark = new GameObject("Checkmark");
            view.Checkmark.transform.SetParent(view.transform);
            view.Bar1 = NewBar(view, "Bar1");
            view.Bar2 = NewBar(view, "Bar2");
            // The order matters: index 0 is Bar1 and index 1 is Bar2, and the landmark test relies
            // on it.
            view.FocusPoints = new[] {view.Bar1.transform, view.Bar2.transform};
            return view;
        }

        private static BarView NewBar(Component parent, string name)
        {
            var bar = Child<BarView>(parent, name);
            bar.Glow = Child<Image>(bar, "Glow");
            bar.Fill = Child<Image>(bar, "Fill");
            // Each bar gets two distinct colors so the tests can tell the Renovate highlight from
            // the VideoAd one.
            bar.GlowRenovate = Color.green;
            bar.GlowVideoAd = Color.blue;
            return bar;
        }

        private static T Child<T>(Component parent, string name) where T : Component
        {
            // The RectTransform gives UI components such as Image and TextMeshProUGUI a rect to
            // live on.
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent.transform);
            return go.AddComponent<T>();
        }

        /// <summary>
        /// A start of the program: the binder, the clock, the sign-in, the bundled config, then
        /// the state loaded, migrated and handed to the state services.
        /// </summary>
        private void StartGame()
        {
            // Starting from a reset engine means anything kept between starts must come through
            // LoadState.
            Engine.Reset();
            SignIn();
            SetupBinding();
            // The clock is set right after binding so that config and state loading run against
            // the fixed time.
            Get<IScheduler>().Init(Start);
            LoadConfig();
            // Each migration config service gets one default entry so the migrations have config
            // to read. LoadState comes last because it needs the clock, the config and the
            // migration configs in place.
            Get<ChallengesMigrationConfigService>().Init(new List<ChallengesMigrationConfig> {new ChallengesMigrationConfig()});
            Get<VolumesMigrationConfigService>().Init(new List<VolumesMigrationConfig> {new VolumesMigrationConfig()});
            Get<LandmarkMigrationConfigService>().Init(new List<LandmarkMigrationConfig> {new LandmarkMigrationConfig()});
            LoadState();
        }
    }
}
