// Stands in for StrangeIoC's IInjectionBinding (strange.extensions.injector.api): one binding, set up fluently.
namespace strange.extensions.injector.api
{
    public interface IInjectionBinding
    {
        /// <summary>Instances are of type T (a class implementing or deriving from the bound type).</summary>
        IInjectionBinding To<T>();

        /// <summary>One instance, created and injected on first request, shared afterwards.</summary>
        IInjectionBinding ToSingleton();

        /// <summary>This instance; it is injected once, on first request.</summary>
        IInjectionBinding ToValue(object value);
    }
}
