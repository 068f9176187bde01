/*
 * Wraps a SettingsState with getter and setter methods for each setting, passing reads and writes
 * straight through. Init must run first: until then the field is null, and every member except
 * GetUserLanguageIsoCode would throw a NullReferenceException. The language code is the one
 * setting this class also mirrors into PlayerPrefsUtil, so it can still be recovered when the
 * state holds none.
 */
using Alsanor.Coroutines;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    public class SettingsStateService
    {
        private SettingsState settingsState;

        public void Init(SettingsState settings)
        {
            settingsState = settings;
        }

        public float MusicVolume
        {
            get { return settingsState.MusicVolume; }
            set { settingsState.MusicVolume = value; }
        }

        public float SfxVolume
        {
            get { return settingsState.SfxVolume; }
            set { settingsState.SfxVolume = value; }
        }

        public bool GetEnergyRefillNotificationEnabled()
        {
            return settingsState.EnergyRefillNotificationEnabled;
        }

        public void SetEnergyRefillNotificationEnabled(bool status)
        {
            settingsState.EnergyRefillNotificationEnabled = status;
        }

        public bool GetUpgradeFinishedNotificationEnabled()
        {
            return settingsState.UpgradeFinishedNotificationEnabled;
        }

        public void SetUpgradeFinishedNotificationEnabled(bool status)
        {
            settingsState.UpgradeFinishedNotificationEnabled = status;
        }

        public bool GetCoinsReadyNotificationEnabled()
        {
            return settingsState.CoinsReadyNotificationEnabled;
        }

        public void SetCoinsReadyNotificationEnabled(bool status)
        {
            settingsState.CoinsReadyNotificationEnabled = status;
        }

        public bool GetRetentionNotificationEnabled()
        {
            return settingsState.RetentionNotificationEnabled;
        }

        public void SetRetentionNotificationEnabled(bool status)
        {
            settingsState.RetentionNotificationEnabled = status;
        }


        /// <summary>
        /// Virtual, unlike the other accessors, so a subclass can override how consent is reported.
        /// </summary>
        public virtual bool GetPersonalisationConsentEnabled()
        {
            return settingsState.PersonalisationConsentEnabled;
        }

        public void SetPersonalisationConsentEnabled(bool status)
        {
            settingsState.PersonalisationConsentEnabled = status;
        }

        /// <summary>
        /// Writes the code into the state and into PlayerPrefsUtil, then saves prefs at once, so
        /// the code is held in both places; GetUserLanguageIsoCode reads them in that order.
        /// </summary>
        public void SetUserLanguageIsoCode(string isocode)
        {
            settingsState.UserLanguageIsoCode = isocode;

            PlayerPrefsUtil.SetString(PlayerPrefsConstants.LocalisationIsoCode, isocode);
            PlayerPrefsUtil.SavePrefs();
        }

        /// <summary>
        /// Prefers a non-empty code from the state, then a non-empty code from PlayerPrefsUtil,
        /// else None; for example, a state lang of "" with stored prefs "fr" gives "fr", while both
        /// empty gives None. The null check lets this run even before Init.
        /// </summary>
        public OptionalResult<string> GetUserLanguageIsoCode()
        {
            if (settingsState != null && !string.IsNullOrEmpty(settingsState.UserLanguageIsoCode))
            {
                return OptionalResult.Create(settingsState.UserLanguageIsoCode);
            }

            string isocode = PlayerPrefsUtil.GetString(PlayerPrefsConstants.LocalisationIsoCode);
            if (!string.IsNullOrEmpty(isocode))
            {
                return OptionalResult.Create(isocode);
            }

            return OptionalResult<string>.None;
        }
		
		public void SetPlayerNamesVisibility(bool showPlayerNames)
		{
			settingsState.ShowPlayerNames = showPlayerNames;
        }
		
		public bool ShouldDisplayPlayerNames()
		{
			return settingsState.ShowPlayerNames;
		}
	}
}
