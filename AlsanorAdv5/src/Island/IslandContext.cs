using Alsanor.Adv5.Core;
using strange.extensions.injector.api;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// The home island's services. They are bound for the whole game at start, since the island's
    /// state outlives its scenes; a friend's island binds its own and unbinds the same types when
    /// the visit ends (FriendIslandContext), so the island binds them again when it loads after a
    /// visit.
    /// </summary>
    public class IslandContext : IInjectionContext
    {
        public void Bind(IInjectionBinder binder)
        {
            // A visit unbinds all of them together, so one missing binding tells the whole set.
            try
            {
                binder.GetInstance<GridMap>();
            }
            catch (InjectionException)
            {
                BindServices(binder);
            }

            // A hidden-object scene binds its own converter and unbinds it as it ends, so the
            // island's (the challenges popup's drawer aims with it) is bound at every load.
            binder.Bind<Alsanor.Adv5.Shared.ICoordinatesConverter>().To<IslandCoordinatesConverter>().ToSingleton();
        }

        /// <summary>
        /// Nothing to remove: the services stay bound for the scenes that come back to the island
        /// (hidden-object scenes, the map, a friend's island).
        /// </summary>
        public void Unbind(IInjectionBinder binder)
        {
        }

        public static void BindServices(IInjectionBinder binder)
        {
            binder.Bind<GridMap>().ToSingleton();
            binder.Bind<IsoItemInteractionService>().ToSingleton();
            binder.Bind<IsoItemViewControllerService>().ToSingleton();
            binder.Bind<IsoItemViewFactory>().ToSingleton();
            binder.Bind<IsoItemSpriteRegistry>().ToSingleton();
            binder.Bind<IslandIsoItemDownloader>().ToSingleton();
            binder.Bind<IsometryRegionsController>().ToSingleton();
            binder.Bind<IslandSelectionProvider>().ToSingleton();
            binder.Bind<SelectionViewController>().ToSingleton();
            binder.Bind<IslandMovementController>().ToSingleton();
            binder.Bind<IslandZoomController>().ToSingleton();
            binder.Bind<IslandViewConfigService>().ToSingleton();
            binder.Bind<FloatingTextController>().ToSingleton();
            binder.Bind<StorageInteractionService>().ToSingleton();
            binder.Bind<SeasonalSpriteRegistry>().ToSingleton();
            binder.Bind<SeasonalDownloader>().ToSingleton();
        }
    }
}
