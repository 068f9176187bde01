using System.Collections.Generic;
using System.IO;
using Alsanor.Coroutines;
using NLog;
using UnityEngine;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// The copy of the game state on the device: one file per user under
    /// Application.persistentDataPath, written whole (through a temporary file, so a crash never
    /// leaves half a state). It answers at once.
    /// </summary>
    public class DevicePersistenceStore : IPersistenceStore
    {
        private readonly Log Log = NLog.Log.Logger<DevicePersistenceStore>();

        private static string UserId
        {
            get { return Alsanor.Services.SBS.Authentication?.GetUserContext().user_id; }
        }

        public IEnumerator<OptionalResult<GameState>> LoadGameState(string userId)
        {
            var path = GetPath(userId);
            if (!File.Exists(path))
            {
                return Coroutines.Coroutines.Yield(OptionalResult<GameState>.None);
            }

            var gameState = GameStateSerializer.Deserialize(File.ReadAllText(path));
            return Coroutines.Coroutines.Yield(gameState == null ? OptionalResult<GameState>.None : OptionalResult.Create(gameState));
        }

        public IEnumerator<bool> SaveGameState(string gameState)
        {
            return Coroutines.Coroutines.Yield(Write(UserId, gameState));
        }

        public IEnumerator<bool> ResetUser()
        {
            var path = GetPath(UserId);
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            return Coroutines.Coroutines.Yield(true);
        }

        /// <summary>
        /// Writes at once, before any coroutine runs, so the device copy is never behind.
        /// </summary>
        public bool Write(string userId, string gameState)
        {
            try
            {
                var path = GetPath(userId);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                var temporary = path + ".tmp";
                File.WriteAllText(temporary, gameState);
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
                File.Move(temporary, path);
                return true;
            }
            catch (IOException exception)
            {
                Log.Error("Could not save the game state on the device: {0}", exception.Message);
                return false;
            }
        }

        private static string GetPath(string userId)
        {
            var name = string.IsNullOrEmpty(userId) ? "local" : userId;
            return Path.Combine(Application.persistentDataPath, "gamestate", name + ".json");
        }
    }
}
