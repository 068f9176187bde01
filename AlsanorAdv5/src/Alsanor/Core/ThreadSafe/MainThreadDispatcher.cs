using UnityEngine;

namespace Alsanor.Core.ThreadSafe
{
	/// <summary>
	/// Runs the actions that Scheduler queued from other threads, once a frame.
	/// </summary>
	public class MainThreadDispatcher : MonoBehaviour
	{
		private void Update()
		{
			Scheduler.RunQueued();
		}
	}
}
