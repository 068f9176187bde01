namespace Alsanor.Coroutines
{
	/// <summary>
	/// The type that LinqExtensions' alias names; its calls bind to Alsanor.Adv5.Core.Random, nearer in scope.
	/// </summary>
	public static class Random
	{
	}
}
