using UnityEngine;
using Alsanor.Core.Data;
using Alsanor.Core.Storage;

namespace Alsanor.Pushy.Storage
{
    /// <summary>
    /// ISbsStorage kept in Unity PlayerPrefs, which are saved to disk on every write.
    /// </summary>
    public class PlayerPrefsStorage : ISbsStorage
    {
        public SbsRichData Load(string name)
        {
            // A missing key loads as an empty string rather than failing.
            var data = Exists(name) ? PlayerPrefs.GetString(name) : string.Empty;
            // The stored format version is not kept, so loads always report -1.
            return new SbsRichData(data, -1);
        }

        public void Save(string name, string contents, int format_version)
        {
            PlayerPrefs.SetString(name, contents);
            PlayerPrefs.Save();
        }

        public void Save(string name, SbsRichData data)
        {
            // Saves always write format version 1, which the write then ignores.
            Save(name, data.Data, 1);
        }

        public void Delete(string name)
        {
            PlayerPrefs.DeleteKey(name);
            PlayerPrefs.Save();
        }

        public bool Exists(string name)
        {
            return PlayerPrefs.HasKey(name);
        }
    }
}
