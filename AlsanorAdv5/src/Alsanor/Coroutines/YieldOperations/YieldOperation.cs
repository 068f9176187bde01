using System;

namespace Alsanor.Coroutines.YieldOperations
{
	/// <summary>
	/// Base of the framework's YieldOperations: keeps the context the operation runs in and gives
	/// neutral defaults (no exception handling, nothing to clean up).
	/// </summary>
	public abstract class YieldOperation : IYieldOperation
	{
		/// <summary>
		/// Set by the <see cref="EnumerationContext"/> when the operation is pushed.
		/// </summary>
		public EnumerationContext Context { get; internal set; }

		public abstract object Current { get; }

		public abstract bool MoveNext ();

		public void Reset ()
		{
			throw new NotSupportedException ("YieldOperations can not be reset");
		}

		public abstract object GetContinuation ();

		public virtual bool HandlesException (Exception e)
		{
			return false;
		}

		public virtual object HandleException (Exception e)
		{
			return e;
		}

		public virtual void Finally ()
		{
		}
	}
}
