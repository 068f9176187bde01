/*
 * Invokers for delegates that return coroutines and may be null. A null delegate yields the shared
 * empty coroutine, so callers can yield the result without checking.
 */
using System;
using System.Collections;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Core {
	public static class FuncExtensions {

		public static IEnumerator SafeInvoke(this Func<IEnumerator> action) {
			// Only the delegate is checked for null; in every overload the arguments pass through
			// unchanged.
			return action == null ? Coroutines.Coroutines.Empty() : action.Invoke();
		}

		public static IEnumerator SafeInvoke<T>(this Func<T, IEnumerator> action, T arg) {
			return action == null ? Coroutines.Coroutines.Empty() : action.Invoke(arg);
		}

		public static IEnumerator SafeInvoke<T1, T2>(this Func<T1, T2, IEnumerator>action, T1 arg1, T2 arg2 ) {
			return action == null ? Coroutines.Coroutines.Empty() : action.Invoke(arg1, arg2);
		}
	}
}
