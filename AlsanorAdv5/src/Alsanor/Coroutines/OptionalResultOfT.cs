using System;
using System.Collections.Generic;

namespace Alsanor.Coroutines
{
	/// <summary>
	/// A value that may be missing. The default value is empty.
	/// </summary>
	public struct OptionalResult<T>
	{
		private readonly T value;
		private readonly bool hasValue;

		/// <summary>
		/// Wraps the value; a null value gives an empty result (as <see cref="OptionalResult.Create{T}"/>).
		/// </summary>
		public OptionalResult (T value)
		{
			this.value = value;
			hasValue = value != null;
		}

		private OptionalResult (T value, bool hasValue)
		{
			this.value = value;
			this.hasValue = hasValue;
		}

		public static OptionalResult<T> None
		{
			get { return new OptionalResult<T> (); }
		}

		public static OptionalResult<T> Some (T value)
		{
			return new OptionalResult<T> (value, true);
		}

		public bool HasValue
		{
			get { return hasValue; }
		}

		public bool HasNothing
		{
			get { return !hasValue; }
		}

		/// <summary>
		/// The value; reading it from an empty result throws.
		/// </summary>
		public T Value
		{
			get
			{
				if (!hasValue)
				{
					throw new InvalidOperationException ("OptionalResult<" + typeof(T).Name + "> has no value");
				}
				return value;
			}
		}

		/// <summary>
		/// The value, or the default of T when empty.
		/// </summary>
		public T ValueOrDefault
		{
			get { return hasValue ? value : default(T); }
		}

		/// <summary>
		/// The result of the selector for the value; empty when this is empty or the selector gives null.
		/// </summary>
		public OptionalResult<TResult> Select<TResult> (Func<T, TResult> selector)
		{
			return hasValue ? OptionalResult.Create (selector (value)) : OptionalResult<TResult>.None;
		}

		public static implicit operator OptionalResult<T> (OptionalResult none)
		{
			return None;
		}

		/// <summary>
		/// A value converts to a result that holds it (a null value to an empty result).
		/// </summary>
		public static implicit operator OptionalResult<T> (T value)
		{
			return new OptionalResult<T> (value);
		}

		public static bool operator == (OptionalResult<T> a, OptionalResult<T> b)
		{
			return a.Equals (b);
		}

		public static bool operator != (OptionalResult<T> a, OptionalResult<T> b)
		{
			return !a.Equals (b);
		}

		public override bool Equals (object obj)
		{
			if (!(obj is OptionalResult<T>))
			{
				return false;
			}
			var other = (OptionalResult<T>) obj;
			return hasValue == other.hasValue && (!hasValue || EqualityComparer<T>.Default.Equals (value, other.value));
		}

		public override int GetHashCode ()
		{
			return hasValue && value != null ? value.GetHashCode () : 0;
		}

		public override string ToString ()
		{
			return hasValue ? "Some(" + value + ")" : "None";
		}
	}
}
