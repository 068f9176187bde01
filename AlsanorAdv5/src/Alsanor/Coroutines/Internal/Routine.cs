using System;
using System.Collections;
using System.Collections.Generic;

namespace Alsanor.Coroutines.Internal
{
	/// <summary>
	/// Gives a routine written as a plain IEnumerator (which may yield anything: waits, nested routines,
	/// YieldOperations) the typed face of an IEnumerator of its result type. Its continuations are the
	/// typed routines' own (<see cref="Coroutines"/>), so that one type argument names the new result:
	/// <c>routine.ContinueWith&lt;List&lt;int&gt;&gt;(items => items.ToList())</c>.
	/// </summary>
	public sealed class Routine<T> : IEnumerator<T>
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

		public IEnumerator ContinueWith (Action<T> next)
		{
			return Coroutines.ContinueWith<T> (this, next);
		}

		public IEnumerator ContinueWith (Func<T, IEnumerator> next)
		{
			return Coroutines.ContinueWith<T> (this, next);
		}

		public Routine<TResult> ContinueWith<TResult> (Func<T, IEnumerator<TResult>> next)
		{
			return Coroutines.ContinueWith<T, TResult> (this, next);
		}

		public Routine<TResult> ContinueWith<TResult> (Func<T, Routine<TResult>> next)
		{
			return Coroutines.ContinueWith<T, TResult> (this, next);
		}

		public Routine<TResult> ContinueWith<TResult> (Func<T, TResult> next)
		{
			return Coroutines.ContinueWith<T, TResult> (this, next);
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
