using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;
using Alsanor.Core.Data;
using Alsanor.Services;
using NLog;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// The copy of the game state on the game server: the SBS key-value bucket "gamestate" of the
    /// signed-in user. When the server holds a copy written elsewhere in the meantime, the merge
    /// keeps the newer of the two (GameStateSerializer.Newer). A reset user's bucket holds empty
    /// text.
    /// </summary>
    public class SbsPersistenceStore : IPersistenceStore
    {
        public const string Bucket = "gamestate";
        public const int FormatVersion = 1;

        private readonly Log Log = NLog.Log.Logger<SbsPersistenceStore>();

        public IEnumerator<OptionalResult<GameState>> LoadGameState(string userId)
        {
            Log.Info("Read SBS bucket: {0}", Bucket);
            return SBS.KeyValueStore.ReadFromBucket(Bucket, userId)
                .ContinueWith(result =>
                {
                    var gameState = result.IsEmpty() || result.Data == null ? null : GameStateSerializer.Deserialize(result.Data.Data);
                    return gameState == null ? OptionalResult<GameState>.None : OptionalResult.Create(gameState);
                });
        }

        public IEnumerator<bool> SaveGameState(string gameState)
        {
            return SBS.KeyValueStore.WriteJsonToBucket(Bucket, gameState, FormatVersion, Merge)
                .ContinueWith(result => result.Success);
        }

        public IEnumerator<bool> ResetUser()
        {
            return SBS.KeyValueStore.WriteToBucket(Bucket, string.Empty, FormatVersion, (mine, server) => mine)
                .ContinueWith(result => result.Success);
        }

        private static ISbsData Merge(ISbsData myData, ISbsData serverData)
        {
            var mine = GameStateSerializer.Deserialize(myData.Data);
            var server = serverData == null ? null : GameStateSerializer.Deserialize(serverData.Data);
            return GameStateSerializer.Newer(mine, server) == server && server != null ? serverData : myData;
        }
    }
}
