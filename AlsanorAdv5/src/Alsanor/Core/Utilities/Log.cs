using UnityEngine;

namespace Alsanor.Core.Utilities
{
	/// <summary>
	/// The framework's log. Messages below Info (the root's level, see <see cref="SeverityId"/>) are dropped;
	/// the rest go to the engine's console. Messages may hold string.Format placeholders.
	/// </summary>
	public static class Log
	{
		public static void Info (string message, params object[] args)
		{
			Write (SeverityId.Info, message, args);
		}

		public static void Warning (string message, params object[] args)
		{
			Write (SeverityId.Warning, message, args);
		}

		public static void Write (SeverityId severity, string message, params object[] args)
		{
			if (severity < SeverityId.Info || severity == SeverityId.Silent)
			{
				return;
			}
			string text = args != null && args.Length > 0 ? string.Format (message, args) : message;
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
