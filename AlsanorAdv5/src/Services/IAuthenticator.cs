/*
 * Anything that authenticates as a coroutine; IAchievementService declares a method of the same
 * shape.
 */
using System.Collections;

namespace Alsanor.Adv5.Services
{
    public interface IAuthenticator
    {
        IEnumerator Authenticate();
    }
}
