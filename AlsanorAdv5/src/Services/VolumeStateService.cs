using Alsanor.Coroutines;
using UnityEngine;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Remembers the scene last played in each volume, so the volume browser opens there. It is
    /// a convenience of this device, kept in the player preferences rather than the game state.
    /// </summary>
    public class VolumeStateService
    {
        private const string KeyFormat = "volume_last_played_{0}";

        public OptionalResult<string> GetLastPlayedSceneIdForVolume(int volume)
        {
            var sceneId = PlayerPrefs.GetString(string.Format(KeyFormat, volume), string.Empty);
            return string.IsNullOrEmpty(sceneId) ? OptionalResult<string>.None : OptionalResult.Create(sceneId);
        }
    }
}
