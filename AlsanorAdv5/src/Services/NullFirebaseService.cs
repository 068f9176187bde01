/*
 * Implements IFirebaseService with empty methods, so listeners passed to Register are never stored
 * and never receive a push token.
 */
namespace Alsanor.Adv5.Services
{
    public class NullFirebaseService : IFirebaseService
    {
        public NullFirebaseService()
        {
        }

        public void Init()
        {
        }

        public void Dispose()
        {
        }

        public void Register(IFirebaseListener listener)
        {
        }

        public void Unregister(IFirebaseListener listener)
        {
        }
    }
}
