using System.Collections;
using System.Collections.Generic;
using Alsanor.Coroutines.Internal;

namespace Alsanor.Coroutines
{
	/// <summary>
	/// A started routine with a typed result.
	/// </summary>
	public class Future<T> : Future
	{
		internal Future (IEnumerator routine, ICancellationToken token) : base (routine, token)
		{
		}

		/// <summary>
		/// The result of the routine once it has succeeded; the default of T before, or if it failed or was cancelled.
		/// </summary>
		public T Value
		{
			get { return IsSucceeded ? Results.As<T> (Result) : default(T); }
		}

		/// <summary>
		/// A routine that waits for this future and gives its result.
		/// </summary>
		public new IEnumerator<T> Await ()
		{
			return new Routine<T> (base.Await ());
		}
	}
}
