using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Core.ThreadSafe
{
	/// <summary>
	/// Hands work from other threads (plugin and network callbacks) to the main thread: queued
	/// actions run in order on the next frame. The first call, or Init, must come from the main
	/// thread, because it makes the object whose Update runs the queue.
	/// </summary>
	public static class Scheduler
	{
		private static readonly Queue<Action> queue = new Queue<Action>();
		private static MainThreadDispatcher dispatcher;

		public static void Init()
		{
			if (dispatcher == null)
			{
				var gameObject = new GameObject("MainThreadDispatcher");
				UnityEngine.Object.DontDestroyOnLoad(gameObject);
				dispatcher = gameObject.AddComponent<MainThreadDispatcher>();
			}
		}

		public static void ExecuteOnMainThread(Action action)
		{
			lock (queue)
			{
				if (dispatcher == null)
				{
					Init();
				}
				queue.Enqueue(action);
			}
		}

		/// <summary>
		/// Runs what is queued now; actions queued while running wait for the next frame.
		/// </summary>
		internal static void RunQueued()
		{
			Action[] actions;
			lock (queue)
			{
				actions = queue.ToArray();
				queue.Clear();
			}
			foreach (var action in actions)
			{
				try
				{
					action();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}
	}
}
