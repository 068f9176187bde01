/*
 * Registers the hidden-object session, gesture, scoring, chest-picking and view-controller types
 * as singletons, plus one coordinate converter instance, and removes those same bindings in
 * Unbind.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Shared;

namespace Alsanor.Adv5.HiddenObject
{
	public class HiddenObjectContext : IInjectionContext
    {
		public void Bind( strange.extensions.injector.api.IInjectionBinder binder)
		{
			// Each singleton gives every injection one shared instance.
			binder.Bind<HiddenObjectSession>().ToSingleton();
			binder.Bind<HiddenObjectSceneGestureController>().ToSingleton();
			binder.Bind<SceneScoring>().ToSingleton();
			binder.Bind<SceneChestPicker>().ToSingleton();
			binder.Bind<BonusBarViewController>().ToSingleton();
			binder.Bind<HintButtonViewController>().ToSingleton();
			binder.Bind<DrawerViewController>().ToSingleton();

			// ToValue binds this one converter object, created when Bind runs.
			binder.Bind<ICoordinatesConverter>().ToValue(new HiddenObjectCoordinatesConverter());
		}

		public void Unbind(strange.extensions.injector.api.IInjectionBinder binder)
		{
			// Keep this list matching Bind so each binding added there is removed.
			binder.Unbind<HiddenObjectSession>();
			binder.Unbind<HiddenObjectSceneGestureController>();
			binder.Unbind<SceneScoring>();
			binder.Unbind<SceneChestPicker>();
			binder.Unbind<BonusBarViewController>();
			binder.Unbind<HintButtonViewController>();
			binder.Unbind<DrawerViewController>();

			binder.Unbind<ICoordinatesConverter>();
		}
	}
}
