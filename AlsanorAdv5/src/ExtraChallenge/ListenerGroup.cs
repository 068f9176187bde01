/*
 * Groups of one- or two-argument callbacks invoked together. Changes only set a dirty flag;
 * InvokeAll copies the list into a snapshot when dirty and loops over that snapshot, so listeners
 * added or removed during an invocation take effect from the next InvokeAll.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Alsanor.Adv5.Core
{
	public class ListenerGroup<T>
	{
		private bool dirty;
		private readonly List<Action<T>> listeners = new List<Action<T>>();
		private List<Action<T>> cached = new List<Action<T>>();

		public void AddListener(Action<T> listener)
		{
			// Duplicates are allowed, so a listener added twice runs twice; RemoveListener drops
			// only its first occurrence.
			listeners.Add(listener);
			dirty = true;
		}

		public void RemoveListener(Action<T> listener)
		{
			listeners.Remove(listener);
			dirty = true;
		}

		public void RemoveAllListeners()
		{
			listeners.Clear();
			dirty = true;
		}

		public void InvokeAll(T e)
		{
			if (dirty)
			{
				cached = listeners.ToList();
				dirty = false;
			}

			foreach (Action<T> listener in cached)
			{
				// Null entries are skipped rather than thrown on.
				listener?.Invoke(e);
			}
		}
	}

	public class ListenerGroup<T1, T2>
	{
		private bool dirty;
		private readonly List<Action<T1, T2>> listeners = new List<Action<T1, T2>>();
		private List<Action<T1, T2>> cached = new List<Action<T1, T2>>();

		public void AddListener(Action<T1, T2> listener)
		{
			listeners.Add(listener);
			dirty = true;
		}

		public void RemoveListener(Action<T1, T2> listener)
		{
			listeners.Remove(listener);
			dirty = true;
		}

		public void RemoveAllListeners()
		{
			listeners.Clear();
			dirty = true;
		}

		public void InvokeAll(T1 e1, T2 e2)
		{
			if (dirty)
			{
				cached = listeners.ToList();
				dirty = false;
			}

			foreach (Action<T1, T2> listener in cached)
			{
				listener?.Invoke(e1, e2);
			}
		}
	}
}
