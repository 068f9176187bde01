namespace Alsanor.Coroutines
{
	/// <summary>
	/// Protocol particular iterators can use to release reserved resources.
	/// </summary>
	public interface IPoolable
	{
		/// <summary>
		/// Release returns nothing, so failures can only surface as exceptions.
		/// </summary>
		void Release ();
	}
}
