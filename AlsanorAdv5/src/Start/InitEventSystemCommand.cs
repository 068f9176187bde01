using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Alsanor.Adv5.Start
{
    /// <summary>
    /// Makes the event system that delivers the player's touches from its prefab (kept across
    /// scenes until a hard reload) and hands it to the EventSystemService.
    /// </summary>
    public class InitEventSystemCommand : ICommand
    {
        private readonly EventSystem eventSystemPrefab;

        [Inject] public EventSystemService EventSystemService { private get; set; }

        public InitEventSystemCommand(EventSystem eventSystemPrefab)
        {
            this.eventSystemPrefab = eventSystemPrefab;
        }

        public void Execute()
        {
            var eventSystem = eventSystemPrefab != null
                ? Object.Instantiate(eventSystemPrefab)
                : new GameObject().AddComponent<EventSystem>();
            eventSystem.name = "EventSystem";
            eventSystem.gameObject.AddComponent<DontDestroyOnLoad>();
            EventSystemService.Init(eventSystem);
        }
    }
}
