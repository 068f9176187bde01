/*
 * Extends the two-parameter scene controller so that each new instance builds its context from
 * TInjectionContext through Activator, which needs a parameterless constructor on that type.
 */
namespace Alsanor.Adv5.Core
{
    using System;
    using Alsanor.Adv5.Core;

    public class SceneController<TSceneController, TSceneRoot, TInjectionContext> : SceneController<TSceneController, TSceneRoot>
        where TSceneController : SceneController<TSceneController, TSceneRoot>
        where TSceneRoot : SceneRoot<TSceneRoot, TSceneController>
        where TInjectionContext : IInjectionContext
    {
        public SceneController() : base()
        {
            context = (IInjectionContext) Activator.CreateInstance(typeof(TInjectionContext));
        } 
    }
}
