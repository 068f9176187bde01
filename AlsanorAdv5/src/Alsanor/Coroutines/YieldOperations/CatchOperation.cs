using System;
using System.Collections;

namespace Alsanor.Coroutines.YieldOperations
{
	/// <summary>
	/// The try/catch of routines: runs a routine and, if it throws, hands the exception to a handler.
	/// The handler's return value becomes the result; when it returns a routine, that routine runs and
	/// its result is taken instead. An exception thrown by the handler goes on to the next catch.
	/// </summary>
	public sealed class CatchOperation : YieldOperation
	{
		private readonly IEnumerator routine;
		private readonly Func<Exception, object> handler;

		private EnumerationContext running;
		private Exception caught;
		private object result;
		private object current;
		private int state;

		public CatchOperation (IEnumerator routine, Func<Exception, object> handler)
		{
			this.routine = routine;
			this.handler = handler;
		}

		public override object Current
		{
			get { return current; }
		}

		public override bool MoveNext ()
		{
			switch (state)
			{
				case 0:
					// The routine runs as a nested context, so its failure reaches HandleException.
					state = 1;
					running = new EnumerationContext (routine);
					current = running;
					return true;

				case 1:
					if (caught == null)
					{
						result = running.Result;
						return Finish ();
					}
					object replacement = handler (caught);
					var fallback = replacement as IEnumerator;
					if (fallback == null)
					{
						result = replacement;
						return Finish ();
					}
					state = 2;
					running = new EnumerationContext (fallback);
					current = running;
					return true;

				case 2:
					result = running.Result;
					return Finish ();
			}
			return false;
		}

		private bool Finish ()
		{
			state = 3;
			current = null;
			return false;
		}

		public override bool HandlesException (Exception e)
		{
			// Only failures of the guarded routine; the fallback's failures go further down.
			return state == 1 && caught == null;
		}

		public override object HandleException (Exception e)
		{
			caught = e;
			return null;
		}

		public override object GetContinuation ()
		{
			return result;
		}

		public override void Finally ()
		{
			if (running != null && !running.IsDone)
			{
				running.Cancel ();
			}
		}
	}
}
