using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Alsanor.Coroutines.Internal;
using Alsanor.Coroutines.YieldOperations;

namespace Alsanor.Coroutines
{
	/// <summary>
	/// Builds, chains and starts routines. The chaining calls are extension methods, so
	/// <c>Coroutines.ContinueWith(routine, next)</c> and <c>routine.ContinueWith(next)</c> are the same call;
	/// <see cref="CoroutineExtensions"/> adds <c>routine.Start()</c>, <c>value.Yield()</c> and <c>items.StartAllAndAwait(...)</c>.
	///
	/// A routine is an IEnumerator; its result is the result of its last yield (see <see cref="EnumerationContext"/>).
	/// Chains are lazy: nothing runs before the routine is started (<see cref="Start(IEnumerator)"/>) or yielded by
	/// a running routine. An exception anywhere in a chain skips the rest of it up to the next <c>Catch</c>.
	/// </summary>
	public static class Coroutines
	{
		#region Creation

		/// <summary>
		/// A routine that ends at once, without a result.
		/// </summary>
		public static IEnumerator Empty ()
		{
			yield break;
		}

		/// <summary>
		/// A routine that yields the value once: a wait instruction, routine or future is waited for, and the value is
		/// the result.
		/// </summary>
		public static IEnumerator<T> Yield<T> (T value)
		{
			return new Routine<T> (Return (value));
		}

		/// <summary>
		/// A routine that waits the seconds; a wait has no result.
		/// </summary>
		public static IEnumerator Yield (UnityEngine.WaitForSeconds wait)
		{
			return Yield<UnityEngine.WaitForSeconds> (wait);
		}

		#endregion

		#region Starting

		/// <summary>
		/// Starts the routine on the <see cref="CoroutineRunner"/>. It runs up to its first wait at once.
		/// </summary>
		public static Future<object> Start (IEnumerator routine)
		{
			return Start (routine, null);
		}

		/// <summary>
		/// Starts the routine; it stops as soon as the token is cancelled.
		/// </summary>
		public static Future<object> Start (IEnumerator routine, ICancellationToken token)
		{
			var future = new Future<object> (routine, token);
			future.Run ();
			return future;
		}

		public static Future<T> Start<T> (IEnumerator<T> routine)
		{
			return Start (routine, null);
		}

		public static Future<T> Start<T> (IEnumerator<T> routine, ICancellationToken token)
		{
			var future = new Future<T> (routine, token);
			future.Run ();
			return future;
		}

		/// <summary>
		/// Starts the routine at once and gives a routine that waits for it.
		/// </summary>
		public static IEnumerator StartAndAwait (this IEnumerator routine)
		{
			return Start (routine).Await ();
		}

		public static IEnumerator<T> StartAndAwait<T> (this IEnumerator<T> routine)
		{
			return Start (routine).Await ();
		}

		public static IEnumerator StartAllAndAwait (IEnumerable<IEnumerator> routines)
		{
			// Started here, not when the waiting routine first runs.
			var futures = routines.Where (routine => routine != null).Select (routine => (Future) Start (routine)).ToList ();
			foreach (var future in futures)
			{
				// Their failures are handed on by the waiting routine.
				future.MarkAwaited ();
			}
			return AwaitAll (futures);
		}

		/// <summary>
		/// Starts a routine for every item and waits until all are done.
		/// </summary>
		public static IEnumerator StartAllAndAwait<T> (IEnumerable<T> items, Func<T, IEnumerator> routine)
		{
			return StartAllAndAwait (items.Select (routine).ToList ());
		}

		#endregion

		#region Continuations

		/// <summary>
		/// Calls the action after the routine.
		/// </summary>
		public static IEnumerator ContinueWith (this IEnumerator routine, Action next)
		{
			return Then (routine, result =>
			{
				next ();
				return null;
			});
		}

		/// <summary>
		/// The older name of <see cref="ContinueWith(IEnumerator, Action)"/>: calls the action after the routine.
		/// </summary>
		public static IEnumerator Then (this IEnumerator routine, Action next)
		{
			return ContinueWith (routine, next);
		}

		/// <summary>
		/// Runs the routine made by next after the routine.
		/// </summary>
		public static IEnumerator ContinueWith (this IEnumerator routine, Func<IEnumerator> next)
		{
			return Then (routine, result => next ());
		}

		public static Routine<TResult> ContinueWith<TResult> (this IEnumerator routine, Func<IEnumerator<TResult>> next)
		{
			return new Routine<TResult> (Then (routine, result => next ()));
		}

		public static Routine<TResult> ContinueWith<TResult> (this IEnumerator routine, Func<Routine<TResult>> next)
		{
			return new Routine<TResult> (Then (routine, result => next ()));
		}

		/// <summary>
		/// After the routine, the value made by next is the result (a wait instruction is waited for first).
		/// </summary>
		public static Routine<TResult> ContinueWith<TResult> (this IEnumerator routine, Func<TResult> next)
		{
			return new Routine<TResult> (Then (routine, result => AsResult (next ())));
		}

		/// <summary>
		/// Runs the next routine after the routine.
		/// </summary>
		public static IEnumerator ContinueWith (this IEnumerator routine, IEnumerator next)
		{
			return Then (routine, result => next);
		}

		public static Routine<TResult> ContinueWith<TResult> (this IEnumerator routine, IEnumerator<TResult> next)
		{
			return new Routine<TResult> (Then (routine, result => next));
		}

		/// <summary>
		/// Hands the result of the routine to the action.
		/// </summary>
		public static IEnumerator ContinueWith<T> (this IEnumerator<T> routine, Action<T> next)
		{
			return Then (routine, result =>
			{
				next (Results.As<T> (result));
				return null;
			});
		}

		/// <summary>
		/// Hands the result of the routine to next and runs the routine it makes.
		/// </summary>
		public static IEnumerator ContinueWith<T> (this IEnumerator<T> routine, Func<T, IEnumerator> next)
		{
			return Then (routine, result => next (Results.As<T> (result)));
		}

		public static Routine<TResult> ContinueWith<T, TResult> (this IEnumerator<T> routine, Func<T, IEnumerator<TResult>> next)
		{
			return new Routine<TResult> (Then (routine, result => next (Results.As<T> (result))));
		}

		public static Routine<TResult> ContinueWith<T, TResult> (this IEnumerator<T> routine, Func<T, Routine<TResult>> next)
		{
			return new Routine<TResult> (Then (routine, result => next (Results.As<T> (result))));
		}

		/// <summary>
		/// Turns the result of the routine into a new result.
		/// </summary>
		public static Routine<TResult> ContinueWith<T, TResult> (this IEnumerator<T> routine, Func<T, TResult> next)
		{
			return new Routine<TResult> (Then (routine, result => AsResult (next (Results.As<T> (result)))));
		}

		/// <summary>
		/// A value made by a continuation is its result, also a sequence that is its own enumerator (as LINQ's are),
		/// which would otherwise be run as a routine.
		/// </summary>
		private static object AsResult (object value)
		{
			return value is IEnumerator && value is IEnumerable ? new ReturnOperation (value) : value;
		}

		/// <summary>
		/// Calls the action when the routine has ended without failing; the result stays the routine's.
		/// </summary>
		public static IEnumerator OnComplete (this IEnumerator routine, Action action)
		{
			return Then (routine, result =>
			{
				action ();
				return new ReturnOperation (result);
			});
		}

		/// <summary>
		/// Hands the result to the action when the routine has ended without failing; the result stays the routine's.
		/// </summary>
		public static IEnumerator<T> OnComplete<T> (this IEnumerator<T> routine, Action<T> action)
		{
			return new Routine<T> (Then (routine, result =>
			{
				action (Results.As<T> (result));
				return new ReturnOperation (result);
			}));
		}

		/// <summary>
		/// The same routine with its result seen as another type (a result of another type gives the default).
		/// </summary>
		public static IEnumerator<TResult> Cast<TResult> (this IEnumerator routine)
		{
			return new Routine<TResult> (Then (routine, result => new ReturnOperation (result)));
		}

		#endregion

		#region Exceptions

		/// <summary>
		/// Hands an exception of the routine to the handler instead of letting it end the chain.
		/// </summary>
		public static IEnumerator Catch (this IEnumerator routine, Action<Exception> handler)
		{
			return new CatchOperation (routine, exception =>
			{
				handler (exception);
				return null;
			});
		}

		/// <summary>
		/// On an exception of the routine, runs the routine the fallback makes instead.
		/// </summary>
		public static IEnumerator Catch (this IEnumerator routine, Func<Exception, IEnumerator> fallback)
		{
			return new CatchOperation (routine, exception => fallback (exception));
		}

		/// <summary>
		/// Hands an exception of the routine to the handler; the result is then the default of T.
		/// </summary>
		public static IEnumerator<T> Catch<T> (this IEnumerator<T> routine, Action<Exception> handler)
		{
			return new Routine<T> (Run (new CatchOperation (routine, exception =>
			{
				handler (exception);
				return new ReturnOperation (default(T));
			})));
		}

		/// <summary>
		/// On an exception of the routine, the fallback's value is the result. A fallback that only returns null
		/// binds here: the result is then null.
		/// </summary>
		public static IEnumerator<T> Catch<T> (this IEnumerator<T> routine, Func<Exception, T> fallback)
		{
			return new Routine<T> (Run (new CatchOperation (routine, exception => new ReturnOperation (fallback (exception)))));
		}

		/// <summary>
		/// On an exception of the routine, runs the routine the fallback makes; its result is the result (a null
		/// routine gives a null result).
		/// The routine's type is a parameter of its own so that a fallback returning only null, which has no type
		/// to infer it from, is not ambiguous with the value form above.
		/// </summary>
		public static IEnumerator<T> Catch<T, TRoutine> (this IEnumerator<T> routine, Func<Exception, TRoutine> fallback)
			where TRoutine : IEnumerator<T>
		{
			return new Routine<T> (Run (new CatchOperation (routine, exception => fallback (exception))));
		}

		/// <summary>
		/// Calls the handler if the started routine fails.
		/// </summary>
		public static Future Catch (Future future, Action<Exception> handler)
		{
			return future.Catch (handler);
		}

		#endregion

		#region Bodies

		/// <summary>
		/// Runs the routine, then hands its result to next. What next gives is run (a routine), waited for (a wait
		/// instruction or future) or taken as the result (a plain value, or a <see cref="ReturnOperation"/>).
		/// </summary>
		private static IEnumerator Then (IEnumerator routine, Func<object, object> next)
		{
			if (routine == null)
			{
				throw new ArgumentNullException ("routine");
			}
			var first = new EnumerationContext (routine);
			yield return first;

			object following = next (first.Result);
			if (following is IEnumerator)
			{
				yield return following;
			}
			else if (following != null && Results.IsAwaitable (following))
			{
				yield return Return (following);
			}
			else
			{
				yield return new ReturnOperation (following);
			}
		}

		/// <summary>
		/// Runs the operation as a step of its own, so that the context sees it (a YieldOperation wrapped in a typed
		/// routine would be hidden from it).
		/// </summary>
		private static IEnumerator Run (IEnumerator operation)
		{
			yield return operation;
		}

		/// <summary>
		/// Yields the value if it is something to wait for, and makes it the result.
		/// </summary>
		private static IEnumerator Return (object value)
		{
			if (Results.IsAwaitable (value))
			{
				// Waited for first: null waits one frame, as yielding null does.
				yield return value;
			}
			yield return new ReturnOperation (value);
		}

		private static IEnumerator AwaitAll (List<Future> futures)
		{
			try
			{
				while (true)
				{
					var failed = futures.FirstOrDefault (future => future.HasFailed);
					if (failed != null)
					{
						throw failed.Error;
					}
					if (futures.All (future => future.IsCompleted))
					{
						yield break;
					}
					yield return null;
				}
			}
			finally
			{
				foreach (var future in futures)
				{
					future.Cancel ();
				}
			}
		}

		#endregion
	}
}
