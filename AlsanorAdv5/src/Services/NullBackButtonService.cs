/*
 * A back-button service that does nothing: its methods are empty and IsLocked only stores a value,
 * with the same interfaces as the Android service.
 */
using System;

namespace Alsanor.Adv5.Services
{
	public class NullBackButtonService : IBackButtonService, ILifeCycleUpdate, IDisposable
	{
		public NullBackButtonService ()
		{
			
		}

		public bool IsLocked { get; set; }

		public void Enable (bool ignoreLock = false)
		{
			
		}

		public void Disable (bool ignoreLock = false)
		{
			
		}

		public void Update (float deltaTime)
		{
			
		}

		public void Dispose ()
		{
			
		}
	}
}
