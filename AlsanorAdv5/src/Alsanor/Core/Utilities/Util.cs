using Alsanor.Core.Storage;

namespace Alsanor.Core.Utilities
{
	/// <summary>
	/// The framework's defaults for the services that games set up.
	/// </summary>
	public static class Util
	{
		/// <summary>
		/// The default storage of the SBS services: files under the application's data folder.
		/// </summary>
		public static ISbsStorage Storage ()
		{
			return new FileStorage ();
		}
	}
}
