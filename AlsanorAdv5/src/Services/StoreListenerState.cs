/*
 * Lifecycle states of the store listener, from Uninitialized at 0 to Disposed.
 */
namespace Alsanor.Adv5.Services
{
    public enum StoreListenerState
    {
        Uninitialized,
        Initializing,
        Initialized,
        Disposed
    }
}
