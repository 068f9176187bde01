using Alsanor.Adv5.Adventure;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Loading;
using Alsanor.Adv5.Services;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;
using Assert = Xunit.Assert;

namespace Adv5.Tests
{
    /// <summary>
    /// The adventure scene as AdventureStartBehaviour opens it: AdventureRoot loaded in place of
    /// every scene, its controller started with the test scene's config.
    /// </summary>
    public partial class SceneModeTests
    {
        [Fact]
        public void An_adventure_scene_opened_as_the_adventure_start_opens_it_plays_to_its_end_and_is_saved_as_finished()
        {
            StartGame();
            WriteAdventureScene(CombineItems, CombineGraph);
            PlayerPrefs.SetString(TestContentUtils.TestSceneKey, "001-06");
            var loader = Get<SceneLoader>();
            Run(loader.Load<LoadingController>(typeof(LoadingRoot), LoadSceneMode.Additive, false));
            var config = new SceneConfig { SceneId = TestContentUtils.TestSceneId(), ChapterId = "001" };

            var controller = Run(loader.Load<AdventureController>(typeof(AdventureRoot), LoadSceneMode.Single, true));
            Run(controller.Init(config));
            Assert.Equal("001-06", Get<AdventureSession>().Scene.Id);
            var ui = Get<AdventureUIController>();

            Assert.True(EventSystem.Tap(Find("rope")));
            Assert.True(EventSystem.Tap(Find("hook")));
            Assert.True(Engine.RunUntil(() => Get<SlotsController>().GetCollectedPickups().Count == 2, 100));
            Assert.True(ui.DropPickupOnPickup(Pickup("rope"), Pickup("hook")));
            Assert.True(ui.DropPickup(Pickup("rope").CombinableResult, Find("door").transform.position));

            Assert.True(controller.IsCompleted);
            Assert.False(ui.IsUIVisible);
            Assert.True(Get<AdventureSession>().IsFinished);
            Assert.True(Get<SceneStateService>().HasMasteredAdventureScene(1));
            PlayerPrefs.DeleteKey(TestContentUtils.TestSceneKey);
        }
    }
}
