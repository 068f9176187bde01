// Stands in for StrangeIoC's IInjector (strange.extensions.injector.api): fills the [Inject] members of an object.
namespace strange.extensions.injector.api
{
    public interface IInjector
    {
        /// <summary>Fills every [Inject] property and field of target (its base classes too) from the binder; returns target.</summary>
        object Inject(object target);

        /// <summary>As Inject(target): target is already constructed, so there is no constructor to inject.</summary>
        object Inject(object target, bool attemptConstructorInjection);
    }
}
