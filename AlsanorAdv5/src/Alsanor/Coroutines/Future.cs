using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using Alsanor.Coroutines.IEnumeratorExtension;
using Alsanor.Coroutines.YieldOperations;
using UnityEngine;

namespace Alsanor.Coroutines
{
	/// <summary>
	/// A started routine. It runs on the <see cref="CoroutineRunner"/>, one step a frame, until it is done,
	/// fails or is cancelled. Disposing a future cancels it. Other routines wait for it with <see cref="Await"/>
	/// (or by yielding it; as an IEnumerator a future runs until it is completed).
	/// </summary>
	public class Future : IDisposable, IEnumerator
	{
		private readonly EnumerationContext context;
		private readonly string name;
		private readonly List<Action<Exception>> failureHandlers = new List<Action<Exception>> ();
		private bool awaited;

		internal Future (IEnumerator routine, ICancellationToken token)
		{
			context = new EnumerationContext (routine, token);
			name = CallInfo.Describe (routine);
		}

		/// <summary>
		/// True once the routine has been handed to the runner.
		/// </summary>
		public bool IsStarted { get; private set; }

		/// <summary>
		/// True once the routine has stopped: done, failed or cancelled.
		/// </summary>
		public bool IsCompleted { get; private set; }

		/// <summary>
		/// True if the routine was stopped by <see cref="Cancel"/>, by disposal, by its token or by the runner's shutdown.
		/// </summary>
		public bool IsCanceled { get; private set; }

		/// <summary>
		/// The exception the routine failed with, or null.
		/// </summary>
		public Exception Error { get; private set; }

		public bool HasFailed
		{
			get { return Error != null; }
		}

		/// <summary>
		/// True if the routine ran to its end without failing.
		/// </summary>
		public bool IsSucceeded
		{
			get { return IsCompleted && !IsCanceled && Error == null; }
		}

		/// <summary>
		/// The result of the routine (the result of its last yield), once it has succeeded.
		/// </summary>
		public object Result
		{
			get { return context.Result; }
		}

		/// <summary>
		/// Stops the routine at once; a routine awaiting this future goes on without a result.
		/// </summary>
		public void Cancel ()
		{
			if (IsCompleted)
			{
				return;
			}
			context.Cancel ();
			IsCanceled = true;
			IsCompleted = true;
		}

		public void Dispose ()
		{
			Cancel ();
		}

		/// <summary>
		/// A routine that waits for this future and gives its result. If the future failed, the awaiting routine
		/// fails with the same exception.
		/// </summary>
		public IEnumerator Await ()
		{
			MarkAwaited ();
			return AwaitCompletion ();
		}

		/// <summary>
		/// A routine waits for this future and takes over its failure, so the failure is not logged here.
		/// </summary>
		internal void MarkAwaited ()
		{
			awaited = true;
		}

		/// <summary>
		/// Calls the handler if the routine fails (at once if it already has). The failure then counts as handled.
		/// </summary>
		public Future Catch (Action<Exception> handler)
		{
			if (Error != null)
			{
				handler (Error);
			}
			else if (!IsCompleted)
			{
				failureHandlers.Add (handler);
			}
			return this;
		}

		internal void Run ()
		{
			IsStarted = true;
			CoroutineRunner.Run (this);
		}

		object IEnumerator.Current
		{
			get { return null; }
		}

		bool IEnumerator.MoveNext ()
		{
			return !IsCompleted;
		}

		void IEnumerator.Reset ()
		{
		}

		/// <summary>
		/// The steps the runner drives: one step of the routine a frame, waiting for what it yields.
		/// </summary>
		internal IEnumerator Drive ()
		{
			while (!IsCompleted)
			{
				bool more;
				try
				{
					more = context.MoveNext ();
				}
				catch (Exception e)
				{
					Fail (e);
					yield break;
				}
				if (!more)
				{
					IsCanceled = context.IsCanceled;
					IsCompleted = true;
					yield break;
				}
				yield return context.Current;
			}
		}

		private void Fail (Exception e)
		{
			Error = e;
			IsCompleted = true;
			if (failureHandlers.Count == 0 && !awaited)
			{
				Debug.LogError ("Routine " + name + " failed");
				Debug.LogException (e);
			}
			foreach (var handler in failureHandlers.ToArray ())
			{
				try
				{
					handler (e);
				}
				catch (Exception handlerError)
				{
					Debug.LogException (handlerError);
				}
			}
			failureHandlers.Clear ();
		}

		private IEnumerator AwaitCompletion ()
		{
			while (!IsCompleted)
			{
				yield return null;
			}
			if (Error != null)
			{
				ExceptionDispatchInfo.Capture (Error).Throw ();
			}
			yield return new ReturnOperation (IsCanceled ? null : Result);
		}
	}
}
