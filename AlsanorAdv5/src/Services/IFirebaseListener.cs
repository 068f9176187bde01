/*
 * Callback that receives a token string; IFirebaseService registers and unregisters these
 * listeners.
 */
namespace Alsanor.Adv5.Services
{
    public interface IFirebaseListener
    {
        void OnTokenReceived(string token);
    }
}
