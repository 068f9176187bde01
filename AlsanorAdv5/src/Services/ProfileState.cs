/*
 * Serializable shapes for a player's profile, read and written through Unity serialization, plus a
 * response wrapper that holds profiles with their user ids. ProfileState keeps short-named
 * serialized fields behind readable properties. Its two DateTime properties are not serialized
 * directly; the serialization callbacks copy them to and from Unix-timestamp longs.
 * ProfileStatesResponse nests each profile's state one level deeper under a data field and unwraps
 * it for callers.
 */
namespace Alsanor.Adv5.Services
{
    using System;
    using Core;
    using UnityEngine;

    [Serializable]
    public class ProfileState : ISerializationCallbackReceiver
    {
        /// <summary>
        /// These back LastModified and UserCreated and are only current after OnBeforeSerialize has
        /// run.
        /// </summary>
        [SerializeField] private long mod;
        [SerializeField] private long cre;
        [SerializeField] private int str;
        [SerializeField] private int lvl;
        [SerializeField] private string lang;
        [SerializeField] private string country;
        [SerializeField] private string ver;
        [SerializeField] private AccomplishmentsState accomplishments;
        [SerializeField] private PlayerProfileState player_profile;

        /// <summary>
        /// Plain auto-properties, so Unity never writes them itself; their values persist only
        /// through mod and cre.
        /// </summary>
        public System.DateTime LastModified { get; set; }
        public System.DateTime UserCreated { get; set; }

        public int Stars
        {
            get { return str; }
            set { str = value; }
        }

        public int JuneLevel
        {
            get { return lvl; }
            set { lvl = value; }
        }

        public string Language
        {
            get { return lang; }
            set { lang = value; }
        }

        public string Country
        {
            get { return country; }
            set { country = value; }
        }

        public string Version
        {
            get { return ver; }
            set { ver = value; }
        }

        public AccomplishmentsState AccomplishmentsState
        {
            get { return accomplishments; }
            set { accomplishments = value; }
        }

        public PlayerProfileState PlayerProfileState
        {
            get { return player_profile; }
            set { player_profile = value; }
        }

        /// <summary>
        /// Must run before the fields are written, otherwise mod and cre still hold the values from
        /// the last load, or zero.
        /// </summary>
        public void OnBeforeSerialize()
        {
            mod = LastModified.ToUnixTimestamp();
            cre = UserCreated.ToUnixTimestamp();
        }

        /// <summary>
        /// Rebuilds the DateTime properties from the loaded longs, overwriting anything set through
        /// the properties before the load.
        /// </summary>
        public void OnAfterDeserialize()
        {
            LastModified = mod.FromUnixTimestamp();
            UserCreated = cre.FromUnixTimestamp();
        }
    }

    [Serializable]
    public class ProfileStatesResponse
    {
        [Serializable]
        public class Profile
        {
            [Serializable]
            private class ProfileData
            {
                [SerializeField]
                public ProfileState data;
            }

            [SerializeField]
            private string user_id;
            [SerializeField]
            private string fb_id;
            [SerializeField]
            private ProfileData profil;

            public string SbsUserId { get { return user_id; } }
            public string FacebookId { get { return fb_id; } }
            /// <summary>
            /// Unwraps the extra data level so callers get the ProfileState directly.
            /// </summary>
            public ProfileState ProfileState { get { return profil.data; } }
        }

        [SerializeField]
        private Profile[] profile;

        public Profile[] Profiles { get { return profile; } }
    }

}
