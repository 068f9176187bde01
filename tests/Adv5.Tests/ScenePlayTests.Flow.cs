using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.HiddenObject;
using Alsanor.Adv5.SceneBrowser;
using Alsanor.Adv5.Services;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Assert = Xunit.Assert;

namespace Adv5.Tests
{
    /// <summary>
    /// The scene browser over the island, and the hidden-object scene it starts (these need the
    /// island's scene loop: IslandController, the pause's way back).
    /// </summary>
    public partial class ScenePlayTests
    {
        [Fact]
        public void ASceneStartedFromItsCardSpendsItsEnergyAndOpens()
        {
            StartGame();
            var loader = Get<SceneLoader>();
            // The loading screen of the boot and the island's HUD, which the browser opens over.
            Run(loader.Load<global::Alsanor.Adv5.Loading.LoadingController>(typeof(global::Alsanor.Adv5.Loading.LoadingRoot)));
            Run(loader.Load<global::Alsanor.Adv5.Hud.HudController>(typeof(global::Alsanor.Adv5.Hud.HudRoot)));
            var energy = Get<EnergyStateService>();
            var before = energy.EnergyState.CurrentEnergy;

            injectionService.Inject(new global::Alsanor.Adv5.Island.OpenSceneBrowserFromIslandCommand(null)).Execute();
            Assert.True(Engine.RunUntil(() => loader.GetLoadedController<SceneBrowserController>() != null, 100));
            var browser = loader.GetLoadedController<SceneBrowserController>();
            Assert.Equal(1, browser.ChapterNumber);
            var card = browser.SceneRoot.Cards.GetComponentsInChildren<SceneCard>(true).First(c => c.gameObject.activeSelf);
            Assert.True(EventSystem.Tap(card.Button.gameObject));

            Assert.Equal(before - energy.GetEnergyPerScene(), energy.EnergyState.CurrentEnergy);
            Assert.True(Engine.RunUntil(() => loader.GetLoadedController<HiddenObjectController>() != null &&
                loader.GetLoadedController<HiddenObjectController>().IsInitialized, 300));
            Assert.Equal("001-01", Get<HiddenObjectSession>().Scene.Id);
            Assert.True(Get<HiddenObjectTapToStartController>().SceneRoot.gameObject.activeInHierarchy);
        }
    }
}
