/*
 * Registers the time attack scene's scoring, session, timer, hint and view controller types with
 * an injection binder, then takes the same nine types off it again. Bind and Unbind work as a pair
 * around the context's lifetime, so any type added to one list must also be added to the other.
 */
using strange.extensions.injector.api;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.HiddenObject;
using Alsanor.Adv5.Shared;

namespace Alsanor.Adv5.TimeAttack
{
    /// <summary>
    /// Time attack services live as singletons only for this context and are unbound with it.
    /// </summary>
    public class TimeAttackContext: IInjectionContext
    {
        /// <summary>
        /// Each type is bound ToSingleton, so every injection of it inside this context resolves to
        /// one shared instance.
        /// </summary>
        public void Bind(IInjectionBinder binder)
        {
            binder.Bind<SceneScoring>().ToSingleton();
            binder.Bind<TimeAttackSession>().ToSingleton();
            binder.Bind<BonusBarViewController>().ToSingleton();
            binder.Bind<TimeAttackHintController>().ToSingleton();
            binder.Bind<TimeAttackRoundTimerController>().ToSingleton();
            binder.Bind<ItemNameBarViewController>().ToSingleton();
            binder.Bind<ProgressViewController>().ToSingleton();
            binder.Bind<HiddenObjectSceneGestureController>().ToSingleton();
            binder.Bind<HintButtonViewController>().ToSingleton();
        }

        /// <summary>
        /// Must mirror Bind so no singleton survives into the next session.
        /// </summary>
        public void Unbind(IInjectionBinder binder)
        {
            // Kept in the same order as Bind, so a type missing from either list shows up when the
            // two are compared line by line.
            binder.Unbind<SceneScoring>();
            binder.Unbind<TimeAttackSession>();
            binder.Unbind<BonusBarViewController>();
            binder.Unbind<TimeAttackHintController>();
            binder.Unbind<TimeAttackRoundTimerController>();
            binder.Unbind<ItemNameBarViewController>();
            binder.Unbind<ProgressViewController>();
            binder.Unbind<HiddenObjectSceneGestureController>();
            binder.Unbind<HintButtonViewController>();
        }
    }
}
