using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// Shows or hides the island behind a full-screen feature: the island's UI scenes (buttons,
    /// tooltips, context menu) and, unless told to keep it, the isometric island itself. Hiding
    /// also ends any selection's menu.
    /// </summary>
    public class SetIslandVisibleCommand : ICommand
    {
        private static readonly string[] UIRootNames = { "IslandUIRoot", "IslandTooltipsRoot" };

        private readonly bool visible;
        private readonly bool includeIsometry;

        [Inject] public SceneLoader SceneLoader { private get; set; }

        public SetIslandVisibleCommand(bool visible, bool includeIsometry = true)
        {
            this.visible = visible;
            this.includeIsometry = includeIsometry;
        }

        public void Execute()
        {
            foreach (var controller in SceneLoader.GetLoadedControllers())
            {
                var root = controller.GetSceneRoot();
                if (root == null)
                {
                    continue;
                }
                var isUI = System.Array.IndexOf(UIRootNames, root.GetType().Name) >= 0 || controller is IslandContextMenuController;
                var isIsometry = controller is IslandIsometryController;
                if (isUI || (isIsometry && (visible || includeIsometry)))
                {
                    root.gameObject.SetActive(visible);
                }
            }

            var contextMenu = SceneLoader.GetLoadedController<IslandContextMenuController>();
            if (!visible && contextMenu != null)
            {
                contextMenu.HideAll();
            }
        }
    }
}
