using strange.extensions.injector.api;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Adventure
{
    /// <summary>
    /// The bindings that live as long as an adventure scene: one inventory, gesture and hint
    /// controller for all its sub-scenes, and the factory of the graph's commands.
    /// </summary>
    public class AdventureContext : IInjectionContext
    {
        public void Bind(IInjectionBinder binder)
        {
            binder.Bind<SlotsController>().ToSingleton();
            binder.Bind<AdventureSceneGestureController>().ToSingleton();
            binder.Bind<AdventureHintController>().ToSingleton();
            binder.Bind<AdventureSceneCommandFactory>().ToSingleton();
        }

        /// <summary>
        /// Mirrors Bind, so no state carries over into the next scene.
        /// </summary>
        public void Unbind(IInjectionBinder binder)
        {
            binder.Unbind<SlotsController>();
            binder.Unbind<AdventureSceneGestureController>();
            binder.Unbind<AdventureHintController>();
            binder.Unbind<AdventureSceneCommandFactory>();
        }
    }
}
