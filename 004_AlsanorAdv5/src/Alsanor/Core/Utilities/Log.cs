using UnityEngine;

namespace Alsanor.Core.Utilities
{
	/// <summary>
	/// The framework's log. Messages below <see cref="Level"/> are dropped; the rest go to <see cref="Handler"/>,
	/// or to the engine's console when no handler is set. Messages may hold string.Format placeholders.
	/// </summary>
	public static class Log
	{
		/// <summary>
		/// The lowest severity that is logged; NotSet counts as Info.
		/// </summary>
		public static SeverityId Level = SeverityId.Info;

		/// <summary>
		/// Receives every logged message instead of the engine's console.
		/// </summary>
		public static LogHandler Handler;

		public static void Debug (string message, params object[] args)
		{
			Write (SeverityId.Debug, message, args);
		}

		public static void Info (string message, params object[] args)
		{
			Write (SeverityId.Info, message, args);
		}

		public static void Warning (string message, params object[] args)
		{
			Write (SeverityId.Warning, message, args);
		}

		public static void Error (string message, params object[] args)
		{
			Write (SeverityId.Error, message, args);
		}

		public static void Write (SeverityId severity, string message, params object[] args)
		{
			SeverityId level = Level == SeverityId.NotSet ? SeverityId.Info : Level;
			if (severity < level || level == SeverityId.Silent)
			{
				return;
			}
			string text = args != null && args.Length > 0 ? string.Format (message, args) : message;
			if (Handler != null)
			{
				Handler (text, severity);
				return;
			}
			switch (severity)
			{
				case SeverityId.Error:
					UnityEngine.Debug.LogError (text);
					break;
				case SeverityId.Warning:
					UnityEngine.Debug.LogWarning (text);
					break;
				default:
					UnityEngine.Debug.Log (text);
					break;
			}
		}
	}
}
