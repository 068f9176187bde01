// Stands in for StrangeIoC's InjectionBinding (strange.extensions.injector.impl): what one bound type resolves to.
using System;
using strange.extensions.injector.api;

namespace strange.extensions.injector.impl
{
    public class InjectionBinding : IInjectionBinding
    {
        public InjectionBinding(Type key)
        {
            this.key = key;
            concrete = key;
        }

        internal readonly Type key;

        /// <summary>The type that is created for this binding.</summary>
        internal Type concrete;

        internal bool isSingleton;

        /// <summary>The value, or the singleton once created (hasValue tells).</summary>
        internal object value;

        internal bool hasValue;

        /// <summary>Set once the value has had its members injected.</summary>
        internal bool injected;

        public IInjectionBinding To<T>()
        {
            if (!key.IsAssignableFrom(typeof(T)))
                throw new InjectionException(typeof(T) + " cannot be bound to " + key + ": it is not assignable to it.");
            concrete = typeof(T);
            return this;
        }

        public IInjectionBinding ToSingleton()
        {
            isSingleton = true;
            return this;
        }

        public IInjectionBinding ToValue(object value)
        {
            if (value != null && !key.IsInstanceOfType(value))
                throw new InjectionException(value.GetType() + " cannot be bound as a value of " + key + ".");
            this.value = value;
            hasValue = true;
            injected = false;
            isSingleton = true;
            return this;
        }
    }
}
