using System;

namespace Alsanor.Adv5.Core
{
    public static class DisposableExtension
    {
        /// <summary>
        /// Disposes when there is something to dispose; a null reference is ignored, so fields that
        /// were never set can be disposed unchecked.
        /// </summary>
        public static void SafeDispose(this IDisposable disposable)
        {
            if (disposable != null)
            {
                disposable.Dispose();
            }
        }
    }
}
