// Stands in for StrangeIoC's IInjectionBinder (strange.extensions.injector.api): the bindings from a type to its instance.
using System;

namespace strange.extensions.injector.api
{
    public interface IInjectionBinder
    {
        IInjector injector { get; }

        /// <summary>Starts a binding for T (to T itself, a new instance each time, until To/ToSingleton/ToValue say otherwise); replaces any binding for T.</summary>
        IInjectionBinding Bind<T>();

        /// <summary>The instance bound to T; throws InjectionException when T is not bound.</summary>
        T GetInstance<T>();

        object GetInstance(Type type);

        void Unbind<T>();
    }
}
