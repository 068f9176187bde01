using Alsanor.Core.Utilities;

namespace Alsanor.Logging
{
	/// <summary>
	/// Short-hand log of the framework's services (<c>Log.Warn("...")</c>); it writes through the framework's
	/// <see cref="Alsanor.Core.Utilities.Log"/>, so its level applies.
	/// </summary>
	public static class Log
	{
		public static void Info (string message, params object[] args)
		{
			Alsanor.Core.Utilities.Log.Write (SeverityId.Info, message, args);
		}

		public static void Warn (string message, params object[] args)
		{
			Alsanor.Core.Utilities.Log.Write (SeverityId.Warning, message, args);
		}
	}
}
