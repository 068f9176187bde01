/*
 * Detects sessions that ended without a clean shutdown by keeping a marker key in PlayerPrefs. The
 * expected order is CheckOldAndSetNewSessionMarker when a session starts and EndSession when it
 * ends cleanly. If the marker survives from a previous run, the current time is stored as the last
 * unhandled crash. WebGL skips all of this.
 */
using Alsanor.Adv5.Core;
using Log = NLog.Log;
using System;
using UnityEngine;

namespace Alsanor.Adv5.Services
{
    public class CrashReportService
    {
        readonly Log Log = Log.Logger<CrashReportService>();
        
        public void CheckOldAndSetNewSessionMarker(DateTime utcNow)
        {
            if (Application.platform == RuntimePlatform.WebGLPlayer)
            {
                return;
            }
            
            Log.Debug("last crash reported: {0}", GetLastUnhandledCrash());
            
            if (HasOpenSession())
            {
                Log.Warn("open session detected {0}", utcNow);
                // The marker is left in place, so this session also counts as open until
                // EndSession removes it.
                SetLastUnhandledCrash(utcNow);
            }
            else
            {
                Log.Debug("start session.");
                SetSessionMarker();
            }
        }

        public void EndSession()
        {
            Log.Debug("end session.");
            RemoveSessionMarker();
        }

        public DateTime GetLastUnhandledCrash()
        {
            if (PlayerPrefs.HasKey(PlayerPrefsConstants.LastUnhandledCrash))
            {
                // The time is stored as a Unix timestamp string, and long.Parse throws if the
                // stored value is not an integer.
                return DateTimeExtension.FromUnixTimestamp(long.Parse(PlayerPrefs.GetString(PlayerPrefsConstants.LastUnhandledCrash)));
            }
            // DateTime.MinValue means no crash has been recorded.
            return DateTime.MinValue;
        }

        private bool HasOpenSession()
        {
            return PlayerPrefs.HasKey(PlayerPrefsConstants.SessionMarker);
        }

        private void SetSessionMarker()
        {
            PlayerPrefs.SetInt(PlayerPrefsConstants.SessionMarker, 1);
        }

        private void RemoveSessionMarker()
        {
            PlayerPrefs.DeleteKey(PlayerPrefsConstants.SessionMarker);
        }

        private void SetLastUnhandledCrash(DateTime utcNow)
        {
            PlayerPrefs.SetString(PlayerPrefsConstants.LastUnhandledCrash, utcNow.ToUnixTimestamp().ToString());
        }
    }
}
