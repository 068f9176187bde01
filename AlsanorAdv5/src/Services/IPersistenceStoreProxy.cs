/*
 * Persistence front like IPersistenceStore, but it saves GameState objects instead of strings.
 * Saving is split into normal, forced, forced local and forced remote, and a remote-only load is
 * added. Loads yield an OptionalResult, while saves and ResetUser yield a bool; it also has Init,
 * StopSerialising and Dispose.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Services
{
    public interface IPersistenceStoreProxy : IDisposable
    {
        void Init();

        IEnumerator<OptionalResult<GameState>> LoadGameState(string userId);

        IEnumerator<bool> SaveGameState(GameState gameState);

        IEnumerator<bool> ForceSaveGameState(GameState gameState);

        IEnumerator<bool> ForceSaveLocalGameState(GameState gameState);

        IEnumerator<bool> ForceSaveRemoteGameState(GameState gameState);

        IEnumerator<OptionalResult<GameState>> LoadRemoteGameState(string userId);

        void StopSerialising();

        IEnumerator<bool> ResetUser();
    }
}
