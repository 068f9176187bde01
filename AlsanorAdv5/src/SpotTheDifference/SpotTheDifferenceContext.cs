/*
 * Registers the mode's session, scoring, timer, gesture, hint and progress controllers as
 * singletons, so every consumer injected in this mode shares one instance and its state. Unbind
 * removes the same six bindings; a type added to Bind needs a matching Unbind line before it is
 * removed again.
 */
using strange.extensions.injector.api;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Shared;

namespace Alsanor.Adv5.SpotTheDifference
{
    public class SpotTheDifferenceContext : IInjectionContext
    {
        public void Bind(IInjectionBinder binder)
        {
            binder.Bind<SpotTheDifferenceSession>().ToSingleton();
            binder.Bind<SceneScoring>().ToSingleton();
            binder.Bind<SpotTheDifferenceRoundTimerController>().ToSingleton();
            binder.Bind<SpotTheDifferenceSceneGestureController>().ToSingleton();
            binder.Bind<SpotTheDifferenceHintController>().ToSingleton();
            binder.Bind<ProgressViewController>().ToSingleton();
        }

        public void Unbind(IInjectionBinder binder)
        {
            binder.Unbind<SpotTheDifferenceSession>();
            binder.Unbind<SceneScoring>();
            binder.Unbind<SpotTheDifferenceRoundTimerController>();
            binder.Unbind<SpotTheDifferenceSceneGestureController>();
            binder.Unbind<SpotTheDifferenceHintController>();
            binder.Unbind<ProgressViewController>();
        }
    }
}
