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
		/// <summary>
		/// A routine that yields the value once (see <see cref="Coroutines.Yield{T}"/>).
		/// </summary>
		public static IEnumerator<T> Yield<T> (this T value)
		{
			return Coroutines.Yield<T> (value);
		}

		/// <summary>
		/// The value as an optional result (see <see cref="OptionalResult.Create{T}"/>); null gives an empty one.
		/// </summary>
		public static OptionalResult<T> Create<T> (this T value)
		{
			return OptionalResult.Create (value);
		}

		/// <summary>
		/// Starts the routine on the <see cref="CoroutineRunner"/> (see <see cref="Coroutines.Start(IEnumerator)"/>).
		/// </summary>
		public static Future<object> Start (this IEnumerator routine)
		{
			return Coroutines.Start (routine);
		}

		/// <summary>
		/// Starts the routine; it stops as soon as the token is cancelled.
		/// </summary>
		public static Future<object> Start (this IEnumerator routine, ICancellationToken token)
		{
			return Coroutines.Start (routine, token);
		}

		/// <summary>
		/// Starts the routine; the future gives its typed result.
		/// </summary>
		public static Future<T> Start<T> (this IEnumerator<T> routine)
		{
			return Coroutines.Start<T> (routine);
		}

		/// <summary>
		/// Starts the routine; it stops as soon as the token is cancelled.
		/// </summary>
		public static Future<T> Start<T> (this IEnumerator<T> routine, ICancellationToken token)
		{
			return Coroutines.Start<T> (routine, token);
		}

		/// <summary>
		/// Starts a routine for every item and waits until all are done.
		/// </summary>
		public static IEnumerator StartAllAndAwait<T> (this IEnumerable<T> items, Func<T, IEnumerator> routine)
		{
			return Coroutines.StartAllAndAwait<T> (items, routine);
		}
	}
}
