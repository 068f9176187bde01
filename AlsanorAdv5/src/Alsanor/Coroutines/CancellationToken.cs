namespace Alsanor.Coroutines
{
	/// <summary>
	/// Token a caller keeps to stop a routine started with it: once <see cref="Cancel"/> is called the
	/// routine stops at its next step. Subclasses can add their own conditions by overriding <see cref="IsCanceled"/>.
	/// </summary>
	public class CancellationToken : ICancellationToken
	{
		private bool canceled;

		/// <summary>
		/// True once <see cref="Cancel"/> has been called.
		/// </summary>
		public virtual bool IsCanceled
		{
			get { return canceled; }
		}

		/// <summary>
		/// Cancels every routine started with this token.
		/// </summary>
		public void Cancel ()
		{
			canceled = true;
		}
	}
}
