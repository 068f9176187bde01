using System;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Mailbox
{
	public static class OptionalResultDisposableExtension
	{
		/// <summary>
		/// Disposes the held value when there is one; an empty result is ignored, so a coroutine
		/// handle that was never started can be disposed unchecked.
		/// </summary>
		public static void SafeDispose<T>(this OptionalResult<T> optional) where T : IDisposable
		{
			if (optional.HasValue)
			{
				optional.Value.Dispose();
			}
		}
	}
}
