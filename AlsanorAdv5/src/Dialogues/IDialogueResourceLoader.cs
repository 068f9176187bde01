/*
 * Defines the dialogue asset loader contract: set a container and lines, download and extract
 * character bundles, then look up the resulting character controllers; Reset discards them.
 */
using Alsanor.Adv5.Services;
using System.Collections.Generic;
using Alsanor.Coroutines;
using System.Collections;
using Alsanor.Services.AssetBundleManager;
using UnityEngine;

namespace Alsanor.Adv5.Dialogues {
    public interface IDialogueResourceLoader
    {
        void Init(Transform container);
        void Reset();
        IEnumerator DownloadCharacters(int volume, DownloadMonitor downloadMonitor = null);
        IEnumerator<List<DialogueLineConfig>> DownloadDialogueSet(string bundleName, string assetName);
        IEnumerator<Sprite[]> DownloadCustomBackgrounds(string bundleName, DownloadMonitor downloadMonitor = null);
        IEnumerator ExtractCharacters(int volume);
        /// <summary>
        /// In the default loader, lines supplied here decide which characters and moods the
        /// download and extract steps handle.
        /// </summary>
        void SetLines(IEnumerable<DialogueLineConfig> lines);
        DialogueCharacterController GetDialogueCharacterController(string characterId);
        IEnumerable<DialogueCharacterController> GetAllLoadedCharacters();
    }
}
