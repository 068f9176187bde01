/*
 * Holds the player's profile: display names, avatar choice, whether the Facebook picture is used,
 * name-change history, the blocked flag, and the lists of blocked users and unlocked avatars.
 * Scalar values sit in private fields under short JSON keys, behind JsonIgnore public properties
 * whose setters call Core.Assert.InWriteMode first. Each of the two lists is kept twice: as a
 * plain List for JSON and as a GameStateList that the code edits. The wrappers are copied back
 * before serialization and rebuilt after deserialization.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;
using NLog;

namespace Alsanor.Adv5.Services
{
    [Serializable]
    public class PlayerProfileState
    {
        [UnityEngine.SerializeField]
        [JsonProperty("june_name")]
        private string june_name;

        [JsonIgnore]
        public string JuneName
        {
            get => june_name;
            set {
                Core.Assert.InWriteMode();
                june_name = value;
            }
        }

        [UnityEngine.SerializeField]
        [JsonProperty("apg_name")]
        private string apg_name;

        [JsonIgnore]
        public string APGName
        {
            get => apg_name;
            set {
                Core.Assert.InWriteMode();
                apg_name = value;
            }
        }

        [UnityEngine.SerializeField]
        [JsonProperty("club_name")]
        private string club_name;

        [JsonIgnore]
        public string ClubName
        {
            get => club_name;
            set {
                Core.Assert.InWriteMode();
                club_name = value;
            }
        }

        /// <summary>
        /// Defaults to true, and the DefaultValue attribute names the same value for the JSON
        /// serializer as the initializer does.
        /// </summary>
        [UnityEngine.SerializeField]
        [JsonProperty("use_fb")]
        [System.ComponentModel.DefaultValue(true)]
        private bool use_fb = true;

        [JsonIgnore]
        public bool UseFacebookImage
        {
            get => use_fb;
            set {
                Core.Assert.InWriteMode();
                use_fb = value;
            }
        }

        /// <summary>
        /// A new profile starts on avatar 1, which PlayerProfileStateExtensions formats into the
        /// avatar bundle path and asset name.
        /// </summary>
        [UnityEngine.SerializeField]
        [JsonProperty("avatar")]
        private int avatar = 1;

        [JsonIgnore]
        public int AvatarId
        {
            get => avatar;
            set {
                Core.Assert.InWriteMode();
                avatar = value;
            }
        }

        [JsonIgnore]
        public int NameChangesUsed
        {
            get => nameChanges;
            set {
                Core.Assert.InWriteMode();
                nameChanges = value;
            }
        }

        [JsonIgnore]
        public GameStateList<string> BlockedUsers { get; private set; }

        [JsonProperty("blocked_users")]
        private List<string> blockedUsers = new List<string>();

        [JsonIgnore]
        public GameStateList<int> UnlockedAvatars { get; private set; }

        [JsonProperty("unlocked_avatars")]
        private List<int> unlockedAvatars = new List<int>();


        [JsonIgnore]
        public DateTime LastNameChange
        {
            get => lastNameChange;
            set {
                Core.Assert.InWriteMode();
                lastNameChange = value;
            }
        }

        /// <summary>
        /// Stored as a Unix timestamp. It stays at DateTime.MinValue until ChangeName or a block
        /// sets it.
        /// </summary>
        [JsonConverter(typeof(UnixDateTimeConverter))]
        [JsonProperty("last_name_change")]
        private DateTime lastNameChange = DateTime.MinValue;

        [JsonProperty("name_changes")]
        private int nameChanges;

        [JsonIgnore]
        public bool IsBlocked
        {
            get => isBlocked;
            set {
                Core.Assert.InWriteMode();
                isBlocked = value;
            }
        }

        [JsonProperty("blocked")]
        private bool isBlocked;

        /// <summary>
        /// Calls the deserialization hook directly, so BlockedUsers and UnlockedAvatars already
        /// exist on a newly constructed profile.
        /// </summary>
        public PlayerProfileState()
        {
            OnDeserializedMethod(default(System.Runtime.Serialization.StreamingContext));
        }

        /// <summary>
        /// Copies the wrappers' current contents into the plain lists right before JSON writing.
        /// </summary>
        [System.Runtime.Serialization.OnSerializing]
        private void OnSerializingMethod(System.Runtime.Serialization.StreamingContext context)
        {
            blockedUsers = BlockedUsers.ToList();
            unlockedAvatars = UnlockedAvatars.ToList();
        }

        [System.Runtime.Serialization.OnDeserialized]
        private void OnDeserializedMethod(System.Runtime.Serialization.StreamingContext streamingContext)
        {
            BlockedUsers = new GameStateList<string>(blockedUsers);
            UnlockedAvatars = new GameStateList<int>(unlockedAvatars);
        }
    }
}
