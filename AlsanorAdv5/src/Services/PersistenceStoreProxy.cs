using System;
using System.Collections.Generic;
using Alsanor.Coroutines;
using NLog;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Keeps the game state on the device and on the game server. A save serialises the state at
    /// once and writes the device copy at once; the server copy follows as a coroutine. Server
    /// writes go one at a time (each with the bucket's latest version), and a write that a newer
    /// one has already overtaken is skipped, so the server never steps back. Loading
    /// reads both and takes the newer, and falls back to the device copy when the server cannot be
    /// reached. After StopSerialising (a hard reload or a user switch) nothing is written until
    /// Init.
    /// </summary>
    public class PersistenceStoreProxy : IPersistenceStoreProxy
    {
        private readonly Log Log = NLog.Log.Logger<PersistenceStoreProxy>();

        private readonly DevicePersistenceStore deviceStore;
        private readonly IPersistenceStore remoteStore;
        private bool stopped;
        private bool remoteWriting;
        private long saveCount;
        private long lastRemoteSave;

        public PersistenceStoreProxy() : this(new DevicePersistenceStore(), new SbsPersistenceStore())
        {
        }

        public PersistenceStoreProxy(DevicePersistenceStore deviceStore, IPersistenceStore remoteStore)
        {
            this.deviceStore = deviceStore;
            this.remoteStore = remoteStore;
        }

        public void Init()
        {
            stopped = false;
        }

        public IEnumerator<OptionalResult<GameState>> LoadGameState(string userId)
        {
            OptionalResult<GameState> device = OptionalResult<GameState>.None;
            return deviceStore.LoadGameState(userId)
                .ContinueWith(result => { device = result; })
                .ContinueWith(() => LoadRemoteGameState(userId)
                    .Catch(exception =>
                    {
                        Log.Warn("Server copy of the game state not reachable, using the device copy: {0}", exception.Message);
                        return OptionalResult<GameState>.None;
                    }))
                .ContinueWith(remote =>
                {
                    var newer = GameStateSerializer.Newer(device.HasValue ? device.Value : null, remote.HasValue ? remote.Value : null);
                    return newer == null ? OptionalResult<GameState>.None : OptionalResult.Create(newer);
                });
        }

        public IEnumerator<OptionalResult<GameState>> LoadRemoteGameState(string userId)
        {
            return remoteStore.LoadGameState(userId);
        }

        public IEnumerator<bool> SaveGameState(GameState gameState)
        {
            return ForceSaveGameState(gameState);
        }

        public IEnumerator<bool> ForceSaveGameState(GameState gameState)
        {
            if (stopped)
            {
                return Coroutines.Coroutines.Yield(false);
            }

            var json = GameStateSerializer.Serialize(gameState);
            var savedOnDevice = deviceStore.Write(UserId, json);
            return SaveRemote(json).ContinueWith(savedOnServer => savedOnDevice && savedOnServer);
        }

        public IEnumerator<bool> ForceSaveLocalGameState(GameState gameState)
        {
            if (stopped)
            {
                return Coroutines.Coroutines.Yield(false);
            }
            return Coroutines.Coroutines.Yield(deviceStore.Write(UserId, GameStateSerializer.Serialize(gameState)));
        }

        public IEnumerator<bool> ForceSaveRemoteGameState(GameState gameState)
        {
            if (stopped)
            {
                return Coroutines.Coroutines.Yield(false);
            }
            return SaveRemote(GameStateSerializer.Serialize(gameState));
        }

        /// <summary>
        /// Waits for the server write before it, then writes, unless a later save got there first.
        /// </summary>
        private IEnumerator<bool> SaveRemote(string json)
        {
            var save = ++saveCount;
            return WaitForTurn()
                .ContinueWith(() => save < lastRemoteSave ? Coroutines.Coroutines.Yield(true) : remoteStore.SaveGameState(json))
                .ContinueWith(saved =>
                {
                    if (saved && save > lastRemoteSave)
                    {
                        lastRemoteSave = save;
                    }
                    remoteWriting = false;
                    return saved;
                })
                .Catch(exception =>
                {
                    remoteWriting = false;
                    Log.Warn("Could not save the game state on the server: {0}", exception.Message);
                    return false;
                });
        }

        private System.Collections.IEnumerator WaitForTurn()
        {
            while (remoteWriting)
            {
                yield return null;
            }
            remoteWriting = true;
        }

        public void StopSerialising()
        {
            stopped = true;
        }

        public IEnumerator<bool> ResetUser()
        {
            bool deviceReset = false;
            return deviceStore.ResetUser()
                .ContinueWith(result => { deviceReset = result; })
                .ContinueWith(() => remoteStore.ResetUser())
                .ContinueWith(remoteReset => deviceReset && remoteReset);
        }

        public void Dispose()
        {
            StopSerialising();
        }

        private static string UserId
        {
            get { return Alsanor.Services.SBS.Authentication?.GetUserContext().user_id; }
        }
    }
}
