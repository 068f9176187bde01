/*
 * Builds objects through reflection and then fills their injected members from the injector, so
 * commands and controllers get their dependencies at creation.
 */
using System;
using strange.extensions.injector.api;

namespace Alsanor.Adv5.Core
{
	public class InjectionFactory
	{
		private readonly IInjector injector;

		public InjectionFactory()
		{
		}

		public InjectionFactory(IInjector injector)
		{
			this.injector = injector;
		}

		public virtual T Create<T>(params object[] args)
		{
			T instance = (T)Activator.CreateInstance(typeof(T), args);
			injector.Inject(instance, false);
			return instance;
		}

		public object Create(Type type, params object[] args)
		{
			object instance = Activator.CreateInstance(type, args);
			injector.Inject(instance, false);
			return instance;
		}

		/// <summary>
		/// Injects into an instance that was created elsewhere, without constructing anything.
		/// </summary>
		public void InjectInto(object instance)
		{
			injector.Inject(instance, false);
		}
	}
}
