using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using Alsanor.Coroutines.YieldOperations;

namespace Alsanor.Coroutines
{
	/// <summary>
	/// Runs one routine together with everything it yields: a yielded IEnumerator (routines, YieldOperations,
	/// contexts) runs in place before the routine continues, a yielded <see cref="Future"/> is awaited, and every
	/// other value (null, the engine's yield instructions, plain values) is handed out through <see cref="Current"/>
	/// so that the engine's coroutine loop waits for it.
	///
	/// Every yield statement has a result: a plain value is its own result, a nested routine gives its result and a
	/// YieldOperation its continuation. The result of a routine is the result of its last yield statement.
	///
	/// An exception travels down the stack of nested routines to the first YieldOperation that handles it; if none
	/// does, it is kept in <see cref="Error"/> and thrown out of <see cref="MoveNext"/>.
	/// </summary>
	public sealed class EnumerationContext : IEnumerator, IDisposable
	{
		private sealed class Frame
		{
			public readonly IEnumerator Routine;
			public object Result;

			public Frame (IEnumerator routine)
			{
				Routine = routine;
			}
		}

		private readonly Stack<Frame> frames = new Stack<Frame> ();
		private readonly ICancellationToken token;

		public EnumerationContext (IEnumerator routine) : this (routine, null)
		{
		}

		public EnumerationContext (IEnumerator routine, ICancellationToken token)
		{
			if (routine == null)
			{
				throw new ArgumentNullException ("routine");
			}
			this.token = token;
			Push (routine);
		}

		/// <summary>
		/// What the engine waits for before the next step.
		/// </summary>
		public object Current { get; private set; }

		/// <summary>
		/// The result of the routine, once it is done.
		/// </summary>
		public object Result { get; private set; }

		/// <summary>
		/// The exception the routine ended with, if it failed.
		/// </summary>
		public Exception Error { get; private set; }

		public bool IsDone { get; private set; }

		public bool IsCanceled { get; private set; }

		public bool MoveNext ()
		{
			if (IsDone)
			{
				return false;
			}
			if (TokenCanceled ())
			{
				Cancel ();
				return false;
			}

			Exception pending = null;
			while (frames.Count > 0)
			{
				Frame frame = frames.Peek ();

				if (pending != null)
				{
					var operation = frame.Routine as IYieldOperation;
					if (operation != null && Handles (operation, pending))
					{
						object replacement;
						try
						{
							replacement = operation.HandleException (pending);
						}
						catch (Exception e)
						{
							replacement = e;
						}
						pending = replacement as Exception;
						if (pending == null)
						{
							// Handled: the operation goes on from where it was.
							continue;
						}
					}
					Unwind (frames.Pop ());
					continue;
				}

				bool more;
				try
				{
					more = frame.Routine.MoveNext ();
				}
				catch (Exception e)
				{
					if (IsDone)
					{
						// Cancelled from inside the step.
						return false;
					}
					pending = e;
					Unwind (frames.Pop ());
					continue;
				}
				if (IsDone)
				{
					// Cancelled from inside the step.
					return false;
				}

				if (!more)
				{
					frames.Pop ();
					object value;
					try
					{
						value = ResultOf (frame);
						var operation = frame.Routine as IYieldOperation;
						if (operation != null)
						{
							operation.Finally ();
						}
					}
					catch (Exception e)
					{
						pending = e;
						continue;
					}
					if (frames.Count > 0)
					{
						frames.Peek ().Result = value;
					}
					else
					{
						Result = value;
					}
					continue;
				}

				object current = frame.Routine.Current;
				frame.Result = current;

				var nested = current as IEnumerator;
				if (nested != null)
				{
					// Routines, YieldOperations and futures run (or are awaited) in place.
					Push (nested);
					continue;
				}

				Current = current;
				return true;
			}

			IsDone = true;
			Current = null;
			if (pending != null)
			{
				Error = pending;
				ExceptionDispatchInfo.Capture (pending).Throw ();
			}
			return false;
		}

		/// <summary>
		/// Stops the routine: every nested routine is disposed (running its finally blocks) and every
		/// YieldOperation gets its Finally call.
		/// </summary>
		public void Cancel ()
		{
			if (IsDone)
			{
				return;
			}
			IsDone = true;
			IsCanceled = true;
			Current = null;
			while (frames.Count > 0)
			{
				try
				{
					Unwind (frames.Pop ());
				}
				catch (Exception)
				{
					// A failing clean-up must not keep the others from running.
				}
			}
		}

		public void Reset ()
		{
			throw new NotSupportedException ("An EnumerationContext can not be reset");
		}

		public void Dispose ()
		{
			Cancel ();
		}

		private void Push (IEnumerator routine)
		{
			var future = routine as Future;
			if (future != null)
			{
				// Awaited, so that its result and its failure reach this routine.
				routine = future.Await ();
			}
			var operation = routine as YieldOperation;
			if (operation != null)
			{
				operation.Context = this;
			}
			frames.Push (new Frame (routine));
		}

		private bool TokenCanceled ()
		{
			if (token == null)
			{
				return false;
			}
			try
			{
				return token.IsCanceled;
			}
			catch (Exception)
			{
				// A token that can not tell any more (its object is gone) counts as cancelled.
				return true;
			}
		}

		private static bool Handles (IYieldOperation operation, Exception e)
		{
			try
			{
				return operation.HandlesException (e);
			}
			catch (Exception)
			{
				return false;
			}
		}

		private static object ResultOf (Frame frame)
		{
			var operation = frame.Routine as IYieldOperation;
			if (operation != null)
			{
				return operation.GetContinuation ();
			}
			var context = frame.Routine as EnumerationContext;
			if (context != null)
			{
				return context.Result;
			}
			return frame.Result;
		}

		private static void Unwind (Frame frame)
		{
			var operation = frame.Routine as IYieldOperation;
			if (operation != null)
			{
				operation.Finally ();
			}
			var disposable = frame.Routine as IDisposable;
			if (disposable != null)
			{
				disposable.Dispose ();
			}
		}
	}
}
