using System.Collections.Generic;
using Alsanor.Coroutines;
using Log = NLog.Log;

namespace Alsanor.Adv5.Tools
{
	/// <summary>
	/// The typed form of <c>CoroutinesExtension.StartAndCatch</c>: the tools keep the returned
	/// future to read the routine's last value (its progress) and to cancel it. An exception the
	/// routine throws is logged and ends only this routine.
	/// </summary>
	public static class ToolsCoroutinesExtension
	{
		private static readonly Log Log = NLog.Log.Logger<Future>();

		public static Future<T> StartAndCatch<T>(this IEnumerator<T> routine, ICancellationToken token = null)
		{
			return Coroutines.Coroutines.Start(routine.Catch(exception => Log.Error("Routine failed: {0}", exception)), token);
		}
	}
}
