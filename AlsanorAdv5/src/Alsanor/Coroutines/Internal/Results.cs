using System.Collections;
using UnityEngine;

namespace Alsanor.Coroutines.Internal
{
	/// <summary>
	/// Helpers for the results of routines.
	/// </summary>
	internal static class Results
	{
		/// <summary>
		/// The result as the type a caller asks for; a result of another type (a routine that ended on a wait
		/// instruction) gives the default.
		/// </summary>
		public static T As<T> (object result)
		{
			return result is T ? (T) result : default(T);
		}

		/// <summary>
		/// True for what the engine or the framework waits for when it is yielded: null (one frame), the engine's
		/// yield instructions, routines and futures. Anything else is a plain value.
		/// </summary>
		public static bool IsAwaitable (object value)
		{
			return value == null || value is YieldInstruction || value is IEnumerator || value is Future;
		}
	}
}
