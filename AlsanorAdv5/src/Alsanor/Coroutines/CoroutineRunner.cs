using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Coroutines
{
	/// <summary>
	/// The behaviour that runs every started routine on the engine's frame loop. It lives on its own
	/// GameObject that survives scene changes and is made again when needed after <see cref="Shutdown"/>.
	/// </summary>
	public class CoroutineRunner : MonoBehaviour
	{
		private static CoroutineRunner instance;
		private static readonly List<Future> running = new List<Future> ();

		private static CoroutineRunner Instance
		{
			get
			{
				if (instance == null)
				{
					// A runner destroyed with its scene objects (an engine reset) took its routines along.
					CancelRunning ();
					var gameObject = new GameObject ("CoroutineRunner");
					DontDestroyOnLoad (gameObject);
					instance = gameObject.AddComponent<CoroutineRunner> ();
				}
				return instance;
			}
		}

		internal static void Run (Future future)
		{
			var runner = Instance;
			running.RemoveAll (done => done.IsCompleted);
			running.Add (future);
			runner.StartCoroutine (future.Drive ());
		}

		/// <summary>
		/// Cancels every running routine and removes the runner (before a restart of the game).
		/// </summary>
		public static void Shutdown ()
		{
			CancelRunning ();
			if (instance != null)
			{
				instance.StopAllCoroutines ();
				Destroy (instance.gameObject);
			}
			instance = null;
		}

		private static void CancelRunning ()
		{
			var futures = running.ToArray ();
			running.Clear ();
			foreach (var future in futures)
			{
				future.Cancel ();
			}
		}
	}
}
