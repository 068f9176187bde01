// Stands in for StrangeIoC's [Inject] attribute (strange.extensions.injector.api); declared in the global namespace, as StrangeIoC does, so every namespace of the game finds it without a using.
using System;

/// <summary>Marks a property (or field) that the injector fills from its bindings.</summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
public class InjectAttribute : Attribute
{
}
