using System;
using strange.extensions.injector.api;

namespace Alsanor.Adv5.Core
{
    /// <summary>
    /// The game's access to the injector: objects made with new get their [Inject] properties
    /// filled here, after their constructor has run.
    /// </summary>
    public class InjectionService
    {
        private readonly IInjector injector;

        public InjectionService(IInjector injector)
        {
            this.injector = injector;
        }

        /// <summary>
        /// Fills every [Inject] property of instance and hands the same object back, so a call can
        /// be chained: InjectionService.Inject(new SomeCommand()).Execute().
        /// </summary>
        public T Inject<T>(T instance)
        {
            injector.Inject(instance, false);
            return instance;
        }

        /// <summary>
        /// Creates an instance of type (which must be or derive from T) through the public
        /// constructor matching args, then injects it.
        /// </summary>
        public T CreateAndInject<T>(Type type, params object[] args)
        {
            return Inject((T) Activator.CreateInstance(type, args));
        }
    }
}
