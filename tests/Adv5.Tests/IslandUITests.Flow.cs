using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.IslandUI;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Assert = Xunit.Assert;

namespace Adv5.Tests
{
    /// <summary>
    /// The island's buttons, once IslandUIController and the popups its buttons open compile.
    /// </summary>
    public partial class IslandUITests
    {
        [Fact]
        public void TheStarBoxButtonOpensTheStarBoxPopup()
        {
            StartGame();
            var ui = OpenIslandUI();

            EventSystem.Tap(ui.SceneRoot.StarBoxButton.Button.gameObject);
            Engine.RunFrames(10);

            Assert.Equal(typeof(StarboxPopupController), Get<PopupLoader>().GetTopControllerType());
        }

        [Fact]
        public void TheIslandUIStaysHiddenWhileAHideWithATypeIsNotUndoneByTheSameType()
        {
            StartGame();
            var ui = OpenIslandUI();
            var starBox = ui.SceneRoot.StarBoxButton.gameObject;
            Assert.True(starBox.activeSelf);

            injectionService.Inject(new HideIslandUICommand(typeof(ShopPopupController))).Execute();
            Engine.RunFrames(30);
            Assert.False(starBox.activeSelf);

            // Shown without the blocking type: still blocked.
            injectionService.Inject(new ShowIslandUICommand()).Execute();
            Engine.RunFrames(30);
            Assert.False(starBox.activeSelf);

            injectionService.Inject(new ShowIslandUICommand(typeof(ShopPopupController))).Execute();
            Engine.RunFrames(30);
            Assert.True(starBox.activeSelf);
        }

        /// <summary>
        /// The island as the start opens it, with its UI shown.
        /// </summary>
        private IslandUIController OpenIslandUI()
        {
            LoadIsland();
            var ui = Get<SceneLoader>().GetLoadedController<IslandUIController>();
            ui.ShowUi();
            Engine.RunFrames(30);
            return ui;
        }
    }
}
