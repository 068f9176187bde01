/*
 * Plays a whole adventure scene through the UI. The chapter's second scene is an adventure
 * unlocked at no stars, and its cliffhanger video, after-cliffhanger dialogue and dialogue locale
 * are written as bundle files. The test opens the scene browser and taps its single adventure
 * card. It then solves the puzzle by collecting two pickups, dragging one onto the other and
 * dragging the combined item onto the door. Finally it checks the completion state, the
 * cliffhanger video, the dialogue text and the return to the island.
 */
using System.Linq;
using Alsanor.Adv5.Adventure;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Dialogues;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.SceneBrowser;
using Alsanor.Adv5.Services;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.Video;
using Xunit;
using Assert = Xunit.Assert;

namespace Adv5.Tests
{
    /// <summary>
    /// The adventure scene as the scene browser opens it from its card: AdventureRoot loaded in
    /// place of every scene, its controller started with the scene's config.
    /// </summary>
    public partial class SceneModeTests
    {
        [Fact]
        public void An_adventure_scene_started_from_its_card_plays_to_its_end_then_its_cliffhanger_and_the_dialogue_after_it()
        {
            // Chapter 1's adventure follows its first scene at no stars, with a cliffhanger and a
            // dialogue after it.
            StartGame("{\"scenes\": [{\"scenes\": [{\"id\": \"001-01\"}, {\"id\": \"001-06\", \"unlock\": {\"stars\": 0}, " +
                "\"adventure\": {\"cliffhanger\": \"001\", \"after_cliffhanger\": true}}]}]}");
            WriteAdventureScene(CombineItems, CombineGraph);
            WriteBundleFile("chapters/001", "cliffhanger-001-stream.mp4", "video");
            WriteBundleFile("chapters/001/chapter-001-dialogue.hd", "Assets/Content/dialogue/jj-chapter-001-dialogues.json",
                "[{\"scene\": 6, \"type\": \"After\", \"speaker\": \"june\", \"identifier\": \"dlg.001.cliffhanger\"}]");
            WriteBundleFile("chapters/001/chapter-001-locale", "Assets/Content/locales/en/chapter-001/jj-chapter-001-dialogues.json",
                "{\"dlg.001.cliffhanger\": \"So that is where the trail leads.\"}");
            // Unlocking returns the scene it opened; 001-06 is the only scene with an unlock rule,
            // so it is the one expected.
            Assert.Equal("001-06", injectionService.Inject(new UnlockAvailableSceneCommand()).Execute().SceneId);

            var loader = LoadLoadingScreenAndHud();
            injectionService.Inject(new OpenSceneBrowserFromIslandCommand(null)).Execute();
            // The browser counts as open only once its controller exists and its scene root is
            // active, within 100 frames.
            Assert.True(Engine.RunUntil(() => loader.GetLoadedController<SceneBrowserController>() != null &&
                loader.GetLoadedController<SceneBrowserController>().SceneRoot.gameObject.activeSelf, 100));
            // Single fails the test unless the browser shows exactly one adventure card.
            var card = loader.GetLoadedController<SceneBrowserController>().SceneRoot.Cards.GetComponentsInChildren<AdventureSceneCard>().Single();
            Assert.True(EventSystem.Tap(card.Button.gameObject));
            Assert.True(Engine.RunUntil(() => loader.GetLoadedController<AdventureController>() != null &&
                loader.GetLoadedController<AdventureController>().IsInitialized, 300));
            var controller = loader.GetLoadedController<AdventureController>();
            Assert.Equal("001-06", Get<AdventureSession>().Scene.Id);
            var ui = Get<AdventureUIController>();

            Assert.True(EventSystem.Tap(Find("rope")));
            Assert.True(EventSystem.Tap(Find("hook")));
            // Both taps must have become collected pickups before any dragging.
            Assert.True(Engine.RunUntil(() => Get<SlotsController>().GetCollectedPickups().Count == 2, 100));
            // The combined result is taken from the rope pickup before the drag, because it is the
            // item the second drag moves onto the door.
            var grapple = Pickup("rope").CombinableResult;
            DragSlot(Pickup("rope"), SlotPoint(Pickup("hook")));
            DragSlot(grapple, Find("door").transform.position);

            // The last drag completes the scene, and the controller, the hidden UI, the session
            // and the saved mastery of scene 1 all reflect it.
            Assert.True(controller.IsCompleted);
            Assert.False(ui.IsUIVisible);
            Assert.True(Get<AdventureSession>().IsFinished);
            Assert.True(Get<SceneStateService>().HasMasteredAdventureScene(1));

            // The chapter's cliffhanger plays, then the dialogue after it, then the island opens.
            Assert.True(Engine.RunUntil(() => loader.GetLoadedController<DialogueUIController>() != null &&
                loader.GetLoadedController<DialogueUIController>().SceneRoot.gameObject.activeInHierarchy, 300));
            var dialogue = loader.GetLoadedController<DialogueUIController>();
            // The cliffhanger is found as a VideoPlayer on a root object of any loaded scene whose
            // url ends in the bundle's path to the mp4.
            Assert.Contains(Enumerable.Range(0, SceneManager.sceneCount).SelectMany(i => SceneManager.GetSceneAt(i).GetRootGameObjects())
                .Select(root => root.GetComponent<VideoPlayer>()), player => player != null && player.url.EndsWith("chapters/001/cliffhanger-001-stream.mp4"));
            // The bubble shows the locale text for the identifier of the After entry for scene 6
            // in the dialogue JSON.
            Assert.Equal("So that is where the trail leads.", dialogue.SceneRoot.SpeechBubbleText.text);
            // Tapping the touch blocker moves past the dialogue, and the island must then load
            // within 600 frames.
            Assert.True(EventSystem.Tap(dialogue.SceneRoot.TouchBlocker.gameObject));
            Assert.True(Engine.RunUntil(() => loader.GetLoadedController<IslandController>() != null, 600));
        }
    }
}
