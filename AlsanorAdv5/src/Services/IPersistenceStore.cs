/*
 * Storage back end that loads a GameState by user id as an optional result, saves an already
 * serialised string and resets the user, each through an iterator.
 */
using System.Collections;
using System.Collections.Generic;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Services
{
    public interface IPersistenceStore
    {
        IEnumerator<OptionalResult<GameState>> LoadGameState(string userId);

        IEnumerator<bool> SaveGameState(string gameState);

        IEnumerator<bool> ResetUser();
    }
}
