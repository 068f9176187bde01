namespace Alsanor.Core.Extensions
{
	/// <summary>
	/// Null checks that read as a method call and work as a predicate (<c>items.Where(AssertExtensions.IsNotNull)</c>).
	/// An engine object that has been destroyed counts as null, as the engine's own comparison has it.
	/// </summary>
	public static class AssertExtensions
	{
		public static bool IsNotNull<T> (this T value)
		{
			var engineObject = value as UnityEngine.Object;
			if (engineObject is object)
			{
				return engineObject != null;
			}
			return value != null;
		}

		public static bool IsNull<T> (this T value)
		{
			return !IsNotNull (value);
		}
	}
}
