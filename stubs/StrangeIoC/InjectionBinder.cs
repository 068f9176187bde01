// Stands in for StrangeIoC's InjectionBinder (strange.extensions.injector.impl): holds the bindings and hands out instances.
using System;
using System.Collections.Generic;
using strange.extensions.injector.api;

namespace strange.extensions.injector.impl
{
    public class InjectionBinder : IInjectionBinder
    {
        readonly Dictionary<Type, InjectionBinding> bindings = new Dictionary<Type, InjectionBinding>();
        readonly Injector creator;

        public InjectionBinder()
        {
            creator = new Injector(this);
        }

        public IInjector injector => creator;

        public IInjectionBinding Bind<T>()
        {
            var binding = new InjectionBinding(typeof(T));
            bindings[typeof(T)] = binding;
            return binding;
        }

        public T GetInstance<T>() => (T)GetInstance(typeof(T));

        public object GetInstance(Type type)
        {
            if (!bindings.TryGetValue(type, out var binding))
                throw new InjectionException("No binding for " + type + ".");
            if (!binding.isSingleton)
                return creator.Create(binding.concrete);
            if (!binding.hasValue)
            {
                // The singleton is stored before its members are injected, so two singletons that
                // inject each other resolve to the one instance each.
                binding.value = creator.Construct(binding.concrete);
                binding.hasValue = true;
                binding.injected = false;
            }
            if (!binding.injected)
            {
                binding.injected = true;
                try
                {
                    creator.Inject(binding.value);
                }
                catch
                {
                    binding.injected = false;
                    throw;
                }
            }
            return binding.value;
        }

        public void Unbind<T>()
        {
            bindings.Remove(typeof(T));
        }
    }
}
