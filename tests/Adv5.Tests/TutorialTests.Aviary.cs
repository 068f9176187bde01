using System.Linq;
using Alsanor.Adv5.Aviary;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Landmark;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Start;
using Alsanor.Adv5.Tutorial;
using Alsanor.Foundation.Json;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;
using Assert = Xunit.Assert;

namespace Adv5.Tests
{
    /// <summary>
    /// The aviary, opened from its tooltip on the island: an egg chosen, incubated a step at a
    /// time (each step waits out its phase's time), cracked and named, hatched, and the bird
    /// released. The bundled config has one bird, the parrot (3): one dot (four steps) a phase,
    /// an hour a step; the test gives its hatching two dots (six steps).
    /// </summary>
    public partial class TutorialTests
    {
        private const int StepSeconds = 3600;

        [Fact]
        public void AnEggChosenInTheAviaryHatchesAfterItsTimeAndTheNamedBirdIsReleased()
        {
            StartGame();
            Get<AviaryConfigService>().GetBirdConfigById((int) BirdType.Parrot).Phases[BirdPhase.Hatching].Dots = 2;
            Get<LocalisationService>().AddGameLocales(JSON.Deserialize("{\"popup.aviary.confirmation.body2\": \"[[amount]] steps\"}"));
            injectionService.Inject(new InitUICameraCommand(new GameObject("UICamera").AddComponent<Camera>())).Execute();
            GiveTheAviaryScenesTheirArt();
            LoadIsland();
            var aviary = Get<IsoItemStateService>().CurrentIsoItems.Single(item => item.Id == LandmarkConstants.AviaryId);
            var aviaryState = Get<AviaryStateService>();

            // The first visit explains the eggs and goes on at a tap on the touch overlay.
            BlockTouch();
            injectionService.Inject(new UnblockTouchCommand()).Execute();
            var tooltip = AviaryTooltip();
            Assert.True(EventSystem.Tap(tooltip.BackgroundButton.gameObject));
            Assert.True(Engine.RunUntil(() => Get<SceneLoader>().GetLoadedController<SpeechBubbleController>() is { IsInitialized: true }, 600));
            Engine.RunFrames(30);
            Assert.True(EventSystem.Tap(SpawnedOverlayButton()));
            var egg = AwaitLoaded<EggSelectionController>();
            Assert.True(Get<TutorialStateService>().HasSeenEggSelectionTutorial());
            var card = egg.SceneRoot.cardTemplate.transform.parent.GetComponentsInChildren<EggSelectionCardView>().Single();
            Assert.True(EventSystem.Tap(card.CardButton.gameObject));
            Assert.True(EventSystem.Tap(card.CardButton.gameObject));
            var confirm = AwaitLoaded<EggSelectionConfirmPopupController>();
            // It counts the incubation's steps, as the card does.
            Assert.Equal("4 steps", confirm.SceneRoot.BodyText2.text);
            Assert.True(EventSystem.Tap(confirm.SceneRoot.ConfirmButton.gameObject));
            var hatching = AwaitLoaded<HatchingPopupController>();
            Assert.Equal((int) BirdType.Parrot, aviaryState.GetBird());
            Assert.Equal(BirdPhase.Incubation, aviaryState.GetBirdPhase());

            TakeTheStepsOneAtATime(hatching.SceneRoot.BarkView, aviaryState, 4);

            // The egg cracks, and the bird is named.
            var cracking = AwaitLoaded<AviaryEggCrackingPopupController>();
            cracking.SceneRoot.NameInputField.text = "Polly";
            Assert.True(EventSystem.Tap(cracking.SceneRoot.NextButton.gameObject));
            Assert.True(Engine.RunUntil(() => aviary.IsUpgradeInProgress, 300));
            Assert.Equal("Polly", aviaryState.GetCurrentBirdName().Value);

            // A tap on the aviary starts the hatching, whose steps wait their time too.
            TapOnIsland(aviary.Origin);
            Assert.Equal(BirdPhase.Hatching, aviaryState.GetBirdPhase());
            Assert.False(aviary.IsUpgradeInProgress);
            // The aviary's tooltip comes back with the new phase at the tooltips' next refresh.
            Get<IScheduler>().Update(2);
            Assert.True(EventSystem.Tap(tooltip.VideoAdAvailableButton.gameObject), "the aviary offers a video while its step waits");
            hatching = AwaitLoaded<HatchingPopupController>();
            TakeTheStepsOneAtATime(hatching.SceneRoot.BarkView, aviaryState, 6);
            Assert.True(Engine.RunUntil(() => aviary.IsUpgradeInProgress, 300));

            // Hatched: the aviary's tooltip releases the bird, which is kept with the game.
            Assert.True(tooltip.BirdReleaseImage.gameObject.activeSelf);
            Assert.True(EventSystem.Tap(tooltip.BackgroundButton.gameObject));
            Assert.Equal("Parrot(Clone)", aviaryState.GetCameraFollowTarget().name);
            Assert.False(aviaryState.HasBirdInProgress());
            Assert.Equal(1, aviaryState.GetBirdsCount(BirdType.Parrot));
            Assert.True(Run(Get<IGameStateService>().ForceSaveGameState().Await()));
            StartGame();
            Assert.Equal(1, Get<AviaryStateService>().GetBirdsCount(BirdType.Parrot));
            Assert.Equal("Polly", Get<AviaryStateService>().GetCurrentBirdName().Value);
        }

        [Fact]
        public void AnAviaryVideoAdPlayedToItsEndGivesItsRewardAtTheButton()
        {
            StartGame();
            // The video ads as the start sets them going: the ad network started with the game's
            // ad units, and their videos loaded.
            Get<IVideoAdsService>().PreInit();
            injectionService.Inject(new InitVideoAdsAndDependenciesCommnd()).Execute();
            Engine.RunFrames(10);

            var future = global::Alsanor.Coroutines.Coroutines.Start(injectionService.Inject(new WatchAviaryVideoAdCommand("1")).Execute());
            var ads = AwaitLoaded<global::Alsanor.Adv5.VideoAds.VideoAdsController>();
            Assert.True(ads.SceneRoot.AcceptRewardButton.gameObject.activeSelf, "the ad did not play to its reward");
            Assert.Equal(LandmarkVideoAdState.None, Get<AviaryStateService>().GetVideoAdState());

            Assert.True(EventSystem.Tap(ads.SceneRoot.AcceptRewardButton.gameObject));
            Assert.True(Engine.RunUntil(() => future.IsCompleted, 300));
            Assert.Equal(LandmarkVideoAdState.Watched, Get<AviaryStateService>().GetVideoAdState());
            Assert.Null(Get<SceneLoader>().GetLoadedController<global::Alsanor.Adv5.VideoAds.VideoAdsController>());
        }

        /// <summary>
        /// Takes a phase's steps in the popup's speech bubble: while a step's time runs the
        /// bubble's button is away and the egg stays as it is; once the time is over it is back.
        /// </summary>
        private void TakeTheStepsOneAtATime(LandmarkBarkView bark, AviaryStateService aviaryState, int steps)
        {
            var scheduler = Get<IScheduler>();
            for (var step = 1; step <= steps; step++)
            {
                if (aviaryState.IsCoolingDown(scheduler.UtcNow))
                {
                    scheduler.Update(StepSeconds - 10);
                    Engine.RunFrames(2);
                    Assert.False(EventSystem.Tap(bark.RenovationButton.gameObject), "the egg moved on before its time");
                    Assert.Equal(step - 1, aviaryState.GetBarProgress());
                    scheduler.Update(10);
                    Engine.RunFrames(2);
                }

                Assert.True(EventSystem.Tap(bark.RenovationButton.gameObject));
                Engine.RunFrames(60);
                Assert.Equal(step, aviaryState.GetBarProgress());
            }
        }

        /// <summary>
        /// A tap on the island's own touch receiver at the screen point of a grid cell.
        /// </summary>
        private void TapOnIsland(IntVector cell)
        {
            var root = Get<SceneLoader>().GetLoadedController<IslandIsometryController>().SceneRoot;
            root.TouchInteractionReceiver.transform.position = Grid.GridToScreenPosition(cell, root.IsoCamera);
            Assert.True(EventSystem.Tap(root.TouchInteractionReceiver.gameObject));
        }

        /// <summary>
        /// The aviary's tooltip over it, which the island's load has made (the only aviary tooltip shown).
        /// </summary>
        private AviaryTooltipView AviaryTooltip()
        {
            return Get<SceneLoader>().GetLoadedController<IslandTooltipsController>().GetActiveTooltips<AviaryTooltipView>().Single();
        }

        /// <summary>
        /// What the aviary's scenes hold and the blank scenes lack, given as each loads: the egg
        /// picker's card template lies in its scroll view's content; the naming popup's lists of
        /// banned words and of the letters a name may have.
        /// </summary>
        private static void GiveTheAviaryScenesTheirArt()
        {
            SceneManager.sceneLoaded += (scene, mode) =>
            {
                foreach (var go in scene.GetRootGameObjects())
                {
                    var eggs = go.GetComponent<EggSelectionRoot>();
                    if (eggs != null)
                        eggs.cardTemplate.transform.SetParent(eggs.ScrollRect.content);
                    var birds = go.GetComponent<BirdsRoot>();
                    if (birds != null)
                        birds.FlockView = new[] {ParrotFlock()};
                    var naming = go.GetComponent<AviaryEggCrackingPopupRoot>();
                    if (naming != null)
                    {
                        naming.BannedWords = new TextAsset("rotten;egg");
                        naming.SupportedCharacters = new TextAsset("abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ ");
                    }
                }
            };
        }

        /// <summary>
        /// The birds' scene holds a flock per kind of bird, with its bird, its way of flying and
        /// the point it flies to; the parrot's is given, with no flight over the island.
        /// </summary>
        private static FlockView ParrotFlock()
        {
            var flock = new GameObject("ParrotFlock").AddComponent<FlockView>();
            flock.BirdType = BirdType.Parrot;
            flock.BirdPrefab = new GameObject("Parrot").AddComponent<Bird>();
            var behaviour = ScriptableObject.CreateInstance<BirdBehaviourConfig>();
            behaviour.SpeedMin = 50;
            behaviour.SpeedMax = 100;
            behaviour.FlockRadius = 100;
            behaviour.RotationSpeed = 1;
            behaviour.CohesionInfluenceOverDistance = behaviour.AlignmentInfluenceOverDistance = behaviour.CohesionInfluenceOverOrder =
                behaviour.AlignmentInfluenceOverOrder = behaviour.TargetInfluenceOverOrder = behaviour.SpeedOverTargetDistance =
                    new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 1));
            flock.BirdBehaviour = behaviour;
            flock.Target = new GameObject("ParrotTarget").AddComponent<PointTarget>();
            flock.FlightPaths = new DG.Tweening.DOTweenPath[0];
            return flock;
        }

        /// <summary>
        /// The controller of that type loaded last, once it is initialised (the egg picker loads a
        /// second confirm popup over the one it holds).
        /// </summary>
        private T AwaitLoaded<T>() where T : class, ISceneController
        {
            T Last() => Get<SceneLoader>().GetLoadedControllers().OfType<T>().LastOrDefault();
            Assert.True(Engine.RunUntil(() => Last() is { IsInitialized: true }, 600), typeof(T).Name + " did not open");
            Engine.RunFrames(30);
            return Last();
        }
    }
}
