namespace Alsanor.Coroutines.Internal
{
	/// <summary>
	/// Iterator can implement this protocol in order to get additional debug info.
	/// </summary>
	public interface CallInfoProvider
	{
		string GetCallInfo ();
	}
}
