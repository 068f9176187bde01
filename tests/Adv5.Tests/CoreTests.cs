/*
 * Tests of the game's core services, each resolved from the game's injector through Get and driven
 * frame by frame through Engine and Run. The scene test loads a controller, checks that every
 * lookup returns that same instance, then unloads it and checks that each lookup forgets it. The
 * popup test follows the popup stack through a registered listener. The particle and scheduler
 * tests work on bare instances, with no scene loaded.
 */
using System;
using System.Collections.Generic;
using Alsanor.Adv5.Cafe;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Start;
using Alsanor.Adv5.Testing;
using Alsanor.Coroutines;
using strange.extensions.injector.api;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;
using Assert = Xunit.Assert;

namespace Adv5.Tests
{
    // The game's core: the injector as BindDependenciesCommand sets it up for the program, the SceneLoader
    // and the PopupLoader, with scene and popup roots of the game, and the scheduler.
    public class CoreTests : TestGame
    {
        /// <summary>
        /// Records the top controller type each time the stack reports a change, in call order, so
        /// a test can compare the whole sequence at once.
        /// </summary>
        class StackListener : IPopupStackListener
        {
            public readonly List<Type> Tops = new List<Type>();

            public void OnStackChanged(Type topEntryType)
            {
                Tops.Add(topEntryType);
            }
        }

        [Fact]
        public void SceneLoaderOpensAScenesControllerAndUnloadsIt()
        {
            var sceneLoader = Get<SceneLoader>();

            // Run drives the load coroutine to its end and hands back the controller it produced.
            var controller = Run(sceneLoader.Load<FontTestController>(typeof(FontTestRoot), LoadSceneMode.Additive, false));

            // Loaded, handed its root and initialised by the loader (render false).
            Assert.True(SceneManager.GetSceneByName("FontTest").isLoaded);
            Assert.Same(controller, controller.SceneRoot.GetController());
            Assert.Same(controller, typeof(FontTestRoot).SceneController());
            Assert.True(controller.IsInitialized);
            Assert.True(controller.SceneRoot.gameObject.activeSelf);
            Assert.Same(controller, sceneLoader.GetLoadedController<FontTestController>());
            Assert.Same(controller, Get<FontTestController>());
            // A positive sorting order puts the loaded screen's canvas above scenes left at the
            // default order of zero.
            Assert.True(controller.SceneRoot.Canvas.sortingOrder > 0);

            // The game's quit button (FontTestController.AddListeners) hides the screen.
            Assert.True(EventSystem.Tap(controller.SceneRoot.QuitButton.gameObject));
            Assert.False(controller.SceneRoot.gameObject.activeSelf);

            sceneLoader.Unload(typeof(FontTestRoot));
            // The unload finishes over later frames; without these two frames the scene would
            // still count as loaded in the checks below.
            Engine.RunFrames(2);

            Assert.False(sceneLoader.HasControllerLoaded(typeof(FontTestController)));
            Assert.False(SceneManager.GetSceneByName("FontTest").IsValid());
            // Once unloaded, the controller's binding is gone, so resolving it throws instead of
            // returning a stale instance.
            Assert.Throws<InjectionException>(() => Get<FontTestController>());
        }

        [Fact]
        public void PopupLoaderStacksTwoPopupsAndClosesTheTopOne()
        {
            var popupLoader = Get<PopupLoader>();
            var listener = new StackListener();
            popupLoader.RegisterStackListener(listener);

            // Load reports success as a bool and hands the callback the new controller to display.
            Assert.True(Run(popupLoader.Load<LeaguesRoot, LeaguesController>(true, controller => controller.Display())));
            var leagues = Get<SceneLoader>().GetLoadedController<LeaguesController>();
            Assert.True(leagues.SceneRoot.gameObject.activeSelf);
            Assert.Equal(typeof(LeaguesController), popupLoader.GetTopControllerType());

            // The events popup names no popup sources, so Load does not open it over the leagues popup.
            Assert.False(Run(popupLoader.Load<EventsRoot, EventsController>(true, controller => controller.Display())));
            Assert.Equal(typeof(LeaguesController), popupLoader.GetTopControllerType());

            // ForceLoad opens it on top.
            var events = Run(popupLoader.ForceLoad<EventsRoot, EventsController>(true));
            // Display yields a typed sequence, which is cast so Run can drive it as a plain
            // coroutine.
            Run(events.Display().Cast<object>());
            Assert.True(events.SceneRoot.gameObject.activeSelf);
            Assert.Equal(typeof(EventsController), popupLoader.GetTopControllerType());
            Assert.True(events.SceneRoot.Canvas.sortingOrder > leagues.SceneRoot.Canvas.sortingOrder);

            // Closing the top popup unloads it; the leagues popup is on top again.
            events.Dispose();
            Engine.RunFrames(2);

            Assert.Equal(typeof(LeaguesController), popupLoader.GetTopControllerType());
            Assert.True(popupLoader.HasEntries());
            Assert.False(SceneManager.GetSceneByName("Events").IsValid());
            // Three changes are recorded: leagues opened, events opened, events closed. The
            // refused load adds no entry, so the listener was not called for it.
            Assert.Equal(new[] { typeof(LeaguesController), typeof(EventsController), typeof(LeaguesController) }, listener.Tops);
        }

        [Fact]
        public void ADoobersParticlesForAGivenAmountFollowItsMapAboveItsMaximumAsItsFlightWould()
        {
            // A particle a coin up to its maximum of 10; above 20 coins, 12 particles.
            var doober = new GameObject("CoinDoober").AddComponent<CoinDoober>();
            // With the entry 20 → 12, an amount of 50 is above 20 and maps to 12 particles. An
            // amount of 15 has no entry at or below it, so it gets one particle per coin, capped
            // at 10.
            doober.ResourceToDooberAmountMap[20] = 12;
            Assert.Equal(12, doober.GetDooberParticleAmountByResourceAmount(50));
            Assert.Equal(10, doober.GetDooberParticleAmountByResourceAmount(15));
        }

        [Fact]
        public void TheSchedulerRunsEveryActionDueInOneUpdateEvenAfterAOneShotLeavesIt()
        {
            var scheduler = new Scheduler();
            var ran = new List<string>();
            scheduler.Schedule("once", () => ran.Add("once"), TimeSpan.FromSeconds(1));
            scheduler.Schedule("every two seconds", () => ran.Add("every two seconds"), TimeSpan.FromSeconds(2), recurring: true);
            scheduler.Schedule("later", () => ran.Add("later"), TimeSpan.FromSeconds(10));

            // At three seconds, the one-shot (due at one second) runs and leaves the schedule, the
            // recurring action (due at two) runs once and is next due at four, and "later" (due at
            // ten) waits.
            scheduler.Update(3);
            Assert.Equal(new[] { "once", "every two seconds" }, ran);
            // At four seconds, only the recurring action is due again, so it alone runs.
            scheduler.Update(1);
            Assert.Equal(new[] { "once", "every two seconds", "every two seconds" }, ran);
        }
    }
}
