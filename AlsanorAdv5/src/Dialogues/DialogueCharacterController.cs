using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Adv5.Dialogues
{
    /// <summary>
    /// One character of a dialogue: an instance of the character's prefab for each mood its lines
    /// use, made under the dialogue's character container and hidden until the character speaks
    /// or stands in a line in that mood.
    /// </summary>
    public class DialogueCharacterController : IDisposable
    {
        private readonly Dictionary<string, GameObject> moods = new Dictionary<string, GameObject>();
        private readonly Transform container;

        public string CharacterId { get; private set; }

        public DialogueCharacterController(string characterId, Transform container)
        {
            CharacterId = characterId;
            this.container = container;
        }

        public bool HasMood(string mood)
        {
            return moods.ContainsKey(mood);
        }

        public void AddMood(string mood, GameObject prefab)
        {
            var instance = UnityEngine.Object.Instantiate(prefab, container);
            instance.name = CharacterId + "_" + mood;
            instance.SetActive(false);
            moods[mood] = instance;
        }

        public void Dispose()
        {
            foreach (var instance in moods.Values)
            {
                if (instance != null)
                {
                    UnityEngine.Object.Destroy(instance);
                }
            }

            moods.Clear();
        }
    }
}
