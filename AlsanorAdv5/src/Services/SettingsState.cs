/*
 * Holds the player's settings: four notification toggles, a personalisation-consent flag, a chosen
 * language code and a player-name visibility flag, all serialized by Newtonsoft.Json from private
 * fields under short keys. Music and effects volume are kept apart from that JSON and are read and
 * written straight through Unity's PlayerPrefs. The JSON-backed setters call Assert.InWriteMode
 * before storing; the volume setters do not.
 */
using Newtonsoft.Json;
using System.ComponentModel;
using UnityEngine;
using Alsanor.Adv5.Core;
namespace Alsanor.Adv5.Services
{
    public class SettingsState
    {
        /// <summary>
        /// The four notification switches are keyed notif_0 to notif_3 and all start enabled, so a
        /// missing key in loaded JSON leaves that switch on; gdpr_pers and show_player_names
        /// likewise start true.
        /// </summary>
        [JsonProperty(PropertyName = "notif_0"), DefaultValue(true)]
        private bool energyRefillNotificationEnabled = true;

        [JsonProperty(PropertyName = "notif_1"), DefaultValue(true)]
        private bool upgradeFinishedNotificationEnabled = true;

        [JsonProperty(PropertyName = "notif_2"), DefaultValue(true)]
        private bool coinsReadyNotificationEnabled = true;

        [JsonProperty(PropertyName = "notif_3"), DefaultValue(true)]
        private bool retentionNotificationEnabled = true;

        [JsonProperty(PropertyName = "gdpr_pers"), DefaultValue(true)]
        private bool personalisationConsentEnabled = true;

        /// <summary>
        /// An empty string means no language has been stored here;
        /// SettingsStateService.GetUserLanguageIsoCode then falls back to PlayerPrefsUtil.
        /// </summary>
        [JsonProperty(PropertyName = "lang"), DefaultValue("")]
        private string language = string.Empty;

		[JsonProperty(PropertyName = "show_player_names"), DefaultValue(true)]
		private bool showPlayerNames = true;
		
		/// <summary>
		/// Returns 1.0 when the PlayerPrefs key has never been set; the setter only updates Unity's
		/// in-memory prefs, which reach disk on PlayerPrefs.Save or a normal quit, and the value
		/// never appears in this object's JSON.
		/// </summary>
		[JsonIgnore]
        public float MusicVolume
        {
            get { return PlayerPrefs.GetFloat(PlayerPrefsConstants.MusicVolume, 1.0f); }
            set { PlayerPrefs.SetFloat(PlayerPrefsConstants.MusicVolume, value); }
        }

        /// <summary>
        /// Same storage and 1.0 default as MusicVolume, under its own PlayerPrefs key.
        /// </summary>
        [JsonIgnore]
        public float SfxVolume
        {
            get { return PlayerPrefs.GetFloat(PlayerPrefsConstants.SfxVolume, 1.0f); }
            set { PlayerPrefs.SetFloat(PlayerPrefsConstants.SfxVolume, value); }
        }

        [JsonIgnore]
        public bool EnergyRefillNotificationEnabled
        {
            get
            {
                return energyRefillNotificationEnabled;
            }

            set
            {
                Assert.InWriteMode();
                energyRefillNotificationEnabled = value;
            }
        }

        [JsonIgnore]
        public bool UpgradeFinishedNotificationEnabled
        {
            get
            {
                return upgradeFinishedNotificationEnabled;
            }

            set
            {
                Assert.InWriteMode();
                upgradeFinishedNotificationEnabled = value;
            }
        }

        [JsonIgnore]
        public bool CoinsReadyNotificationEnabled
        {
            get
            {
                return coinsReadyNotificationEnabled;
            }

            set
            {
                Assert.InWriteMode();
                coinsReadyNotificationEnabled = value;
            }
        }

        [JsonIgnore]
        public bool RetentionNotificationEnabled
        {
            get
            {
                return retentionNotificationEnabled;
            }

            set
            {
                Assert.InWriteMode();
                retentionNotificationEnabled = value;
            }
        }

        [JsonIgnore]
        public bool PersonalisationConsentEnabled
        {
            get
            {
                return personalisationConsentEnabled;
            }

            set
            {
                Assert.InWriteMode();
                personalisationConsentEnabled = value;
            }
        }

        /// <summary>
        /// Exposes the field serialized as lang; the setter stores whatever string it gets,
        /// including null or empty, without validation.
        /// </summary>
        [JsonIgnore]
        public string UserLanguageIsoCode
        {
            get
            {
                return language;
            }

            set
            {
                Assert.InWriteMode();
                language = value;
            }
        }

	    public bool ShowPlayerNames
	    {
		    get { return showPlayerNames; }
		    set
		    {
			    Assert.InWriteMode();
			    showPlayerNames = value;
		    }
	    }
    }
}
