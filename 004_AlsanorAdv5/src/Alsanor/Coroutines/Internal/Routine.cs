using System;
using System.Collections;
using System.Collections.Generic;

namespace Alsanor.Coroutines.Internal
{
	/// <summary>
	/// Gives a routine written as a plain IEnumerator (which may yield anything: waits, nested routines,
	/// YieldOperations) the typed face of an IEnumerator of its result type.
	/// </summary>
	internal sealed class Routine<T> : IEnumerator<T>
	{
		private readonly IEnumerator body;

		public Routine (IEnumerator body)
		{
			this.body = body;
		}

		public T Current
		{
			get { return Results.As<T> (body.Current); }
		}

		object IEnumerator.Current
		{
			get { return body.Current; }
		}

		public bool MoveNext ()
		{
			return body.MoveNext ();
		}

		public void Reset ()
		{
			body.Reset ();
		}

		public void Dispose ()
		{
			var disposable = body as IDisposable;
			if (disposable != null)
			{
				disposable.Dispose ();
			}
		}
	}
}
