using System;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Registered listeners get OnTokenReceived. Unregister a listener before disposing it so it
    /// receives no more tokens.
    /// </summary>
    public interface IFirebaseService : IDisposable
    {
        /// <summary>Initializes the FirebaseService.</summary>
        void Init();

        /// <summary>Registers a FirebaseListener to receive Events.</summary>
        /// <param name="listener"></param>
        void Register(IFirebaseListener listener);

        /// <summary>Unregisters a FirebaseListener so it won't receive Events.</summary>
        /// <param name="listener"></param>
        void Unregister(IFirebaseListener listener);
    }
}
