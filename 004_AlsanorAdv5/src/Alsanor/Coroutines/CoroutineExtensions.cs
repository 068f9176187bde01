using System;
using System.Collections;
using System.Collections.Generic;

namespace Alsanor.Coroutines
{
	/// <summary>
	/// <c>routine.Start(token)</c>, <c>value.Yield()</c> and <c>items.StartAllAndAwait(...)</c> as extension methods.
	/// They live apart from <see cref="Coroutines"/>, whose methods of the same names must stay plain static methods:
	/// files that import it with <c>using static</c> call them by their simple names.
	/// </summary>
	public static class CoroutineExtensions
	{
		public static IEnumerator<T> Yield<T> (this T value)
		{
			return Coroutines.Yield<T> (value);
		}

		public static Future<object> Start (this IEnumerator routine)
		{
			return Coroutines.Start (routine);
		}

		public static Future<object> Start (this IEnumerator routine, ICancellationToken token)
		{
			return Coroutines.Start (routine, token);
		}

		public static Future<T> Start<T> (this IEnumerator<T> routine)
		{
			return Coroutines.Start<T> (routine);
		}

		public static Future<T> Start<T> (this IEnumerator<T> routine, ICancellationToken token)
		{
			return Coroutines.Start<T> (routine, token);
		}

		public static IEnumerator StartAllAndAwait (this IEnumerable<IEnumerator> routines)
		{
			return Coroutines.StartAllAndAwait (routines);
		}

		public static IEnumerator StartAllAndAwait<T> (this IEnumerable<T> items, Func<T, IEnumerator> routine)
		{
			return Coroutines.StartAllAndAwait<T> (items, routine);
		}
	}
}
