namespace Alsanor.Coroutines
{
    /// <summary>
    /// Simple control structure use to control continuation of cancellable routines
    /// </summary>
    public interface ICancellationToken
	{
		/// <summary>
		/// Returns true if the underlying routine has been cancelled explicitly/>.
		/// </summary>
		/// <value><c>true</c> if is cancelled; otherwise, <c>false</c>.</value>
		bool IsCanceled { get; }
	}
}
