/*
 * Sets up and tears down the dependency bindings for visiting a friend's island. Bind builds one
 * tooltip controller, fills its dependencies, prepares it for the friend view and binds that exact
 * instance. It then registers the grid, item view, selection, movement, zoom, sprite, download,
 * text, region, sorting and view-config services as singletons. Unbind removes the same eighteen
 * types, so the two lists must be kept in step.
 */
using strange.extensions.injector.api;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;

namespace Alsanor.Adv5.Island
{
    public class FriendIslandContext : IInjectionContext
    {
        public void Bind(IInjectionBinder binder)
        {
            // Resolved from this binder before any binding below is added, so it comes from
            // bindings that already exist when this method runs.
            var injectionService = binder.GetInstance<InjectionService>();
            // Created and injected here so that InitForFriends can run on it before it is bound;
            // every later request for the type then gets this one prepared instance.
            var islandTooltipsController = injectionService.Inject(new IslandTooltipsController());
            islandTooltipsController.InitForFriends();
            binder.Bind<IslandTooltipsController>().ToValue(islandTooltipsController);
            // Each ToSingleton binding gives one shared instance per type for as long as this
            // context stays bound.
            binder.Bind<GridMap>().ToSingleton();
            binder.Bind<IsoItemViewControllerService>().ToSingleton();
            binder.Bind<IslandSelectionProvider>().ToSingleton();
            binder.Bind<IsoItemInteractionService>().ToSingleton();
            binder.Bind<StorageInteractionService>().ToSingleton();
            binder.Bind<SelectionViewController>().ToSingleton();
            binder.Bind<IslandMovementController>().ToSingleton();
            binder.Bind<IslandZoomController>().ToSingleton();            
            binder.Bind<IsoItemViewFactory>().ToSingleton();
            binder.Bind<IsoItemSpriteRegistry>().ToSingleton();
            binder.Bind<SeasonalSpriteRegistry>().ToSingleton();
            binder.Bind<IslandIsoItemDownloader>().ToSingleton();
            binder.Bind<SeasonalDownloader>().ToSingleton();
            binder.Bind<FloatingTextController>().ToSingleton();
            binder.Bind<IsometryRegionsController>().ToSingleton();
            binder.Bind<IsoItemSortingController>().ToSingleton();
            binder.Bind<IslandViewConfigService>().ToSingleton();
        }

        /// <summary>
        /// Mirrors Bind type for type; a type bound above but left out here would stay bound after
        /// leaving the friend's island.
        /// </summary>
        public void Unbind(IInjectionBinder binder)
        {
            binder.Unbind<IslandTooltipsController>();
            binder.Unbind<GridMap>();
            binder.Unbind<IsoItemViewControllerService>();
            binder.Unbind<IslandSelectionProvider>();
            binder.Unbind<IsoItemInteractionService>();
            binder.Unbind<StorageInteractionService>();
            binder.Unbind<SelectionViewController>();
            binder.Unbind<IslandMovementController>();
            binder.Unbind<IslandZoomController>();
            binder.Unbind<IsoItemViewFactory>();
            binder.Unbind<IsoItemSpriteRegistry>();
            binder.Unbind<SeasonalSpriteRegistry>();
            binder.Unbind<IslandIsoItemDownloader>();
            binder.Unbind<SeasonalDownloader>();
            binder.Unbind<FloatingTextController>();
            binder.Unbind<IsometryRegionsController>();
            binder.Unbind<IsoItemSortingController>();
            binder.Unbind<IslandViewConfigService>();
        }
    }
}
