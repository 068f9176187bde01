namespace Alsanor.Coroutines
{
	/// <summary>
	/// Factory of <see cref="OptionalResult{T}"/> values. <see cref="None"/> converts to an empty result of any type.
	/// </summary>
	public struct OptionalResult
	{
		/// <summary>
		/// The empty result; it converts implicitly to every <see cref="OptionalResult{T}"/>.
		/// </summary>
		public static OptionalResult None
		{
			get { return new OptionalResult(); }
		}

		/// <summary>
		/// Wraps the value; a null value gives an empty result.
		/// </summary>
		public static OptionalResult<T> Create<T> (T value)
		{
			return value == null ? OptionalResult<T>.None : OptionalResult<T>.Some (value);
		}

		/// <summary>
		/// A result that holds the given value.
		/// </summary>
		public static OptionalResult<T> Some<T> (T value)
		{
			return OptionalResult<T>.Some (value);
		}
	}
}
