using System;
using Alsanor.Adv5.Core;
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Turns the game state into the JSON kept on the device and on the server, and back. Values
    /// equal to their default (or to their [DefaultValue]) are left out, as the states expect (an
    /// unset time writes nothing through UnixDateTimeConverter), and set back when read. Times are
    /// kept in UTC, and lists and dictionaries that a state creates in its constructor are
    /// replaced by the loaded ones rather than added to.
    /// </summary>
    public static class GameStateSerializer
    {
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            DateTimeZoneHandling = DateTimeZoneHandling.Utc,
            DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate,
            MissingMemberHandling = MissingMemberHandling.Ignore,
            Formatting = Formatting.None
        };

        public static string Serialize(GameState gameState)
        {
            return JsonConvert.SerializeObject(gameState, Settings);
        }

        /// <summary>
        /// Null for empty text (a reset user); parts missing in the text keep their defaults.
        /// </summary>
        public static GameState Deserialize(string json)
        {
            if (string.IsNullOrWhiteSpace(json))
            {
                return null;
            }

            // Reading sets the states' properties, some through their setters, which assert write
            // mode (SettingsState.ShowPlayerNames), as in a transaction of GameStateService.
            GameState gameState;
            Assert.StartWrite();
            try
            {
                gameState = JsonConvert.DeserializeObject<GameState>(json, Settings);
            }
            finally
            {
                Assert.FinishWrite();
            }
            if (gameState == null)
            {
                return null;
            }
            gameState.MetaState = gameState.MetaState ?? new MetaState();
            gameState.UserState = gameState.UserState ?? new UserState();
            return gameState;
        }

        /// <summary>
        /// Of two copies of the same player's state, the one saved more often is the newer; at an
        /// equal count the later modification wins, and at a tie the first.
        /// </summary>
        public static GameState Newer(GameState a, GameState b)
        {
            if (a == null) return b;
            if (b == null) return a;
            if (a.MetaState.Revision != b.MetaState.Revision)
            {
                return a.MetaState.Revision > b.MetaState.Revision ? a : b;
            }
            return b.MetaState.LastModified > a.MetaState.LastModified ? b : a;
        }
    }
}
