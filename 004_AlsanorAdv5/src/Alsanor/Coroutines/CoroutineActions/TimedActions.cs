using System;
using System.Collections;
using UnityEngine;

namespace Alsanor.Coroutines.CoroutineActions
{
	/// <summary>
	/// Routines that run an action at a given time.
	/// </summary>
	public static class TimedActions
	{
		/// <summary>
		/// Waits the given game time (seconds), then runs the action.
		/// </summary>
		public static IEnumerator Delayed (float seconds, Action action)
		{
			yield return new WaitForSeconds (seconds);
			action ();
		}

		/// <summary>
		/// Runs the action on the next frame.
		/// </summary>
		public static IEnumerator NextFrame (Action action)
		{
			yield return null;
			action ();
		}
	}
}
