using System;
using System.Collections.Generic;

namespace Alsanor.Signals
{
	/// <summary>
	/// A typed event that listeners join and leave; a listener added with <see cref="AddOnce"/> hears one dispatch
	/// only. Listeners added or removed while a dispatch runs take effect from the next dispatch.
	/// </summary>
	public class Signal<T>
	{
		private readonly List<Action<T>> listeners = new List<Action<T>> ();
		private readonly List<Action<T>> onceListeners = new List<Action<T>> ();

		public int ListenerCount
		{
			get { return listeners.Count + onceListeners.Count; }
		}

		public void AddListener (Action<T> listener)
		{
			if (!listeners.Contains (listener))
			{
				listeners.Add (listener);
			}
		}

		public void AddOnce (Action<T> listener)
		{
			if (!onceListeners.Contains (listener))
			{
				onceListeners.Add (listener);
			}
		}

		public void RemoveListener (Action<T> listener)
		{
			listeners.Remove (listener);
			onceListeners.Remove (listener);
		}

		public void RemoveAllListeners ()
		{
			listeners.Clear ();
			onceListeners.Clear ();
		}

		public void Dispatch (T value)
		{
			var once = onceListeners.ToArray ();
			onceListeners.Clear ();
			foreach (var listener in listeners.ToArray ())
			{
				listener (value);
			}
			foreach (var listener in once)
			{
				listener (value);
			}
		}
	}
}
