using System.Collections.Generic;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Adventure
{
    /// <summary>
    /// The adventure scene as the graph built it: which step each tappable item stands for, and
    /// the item that became live last.
    /// </summary>
    public class AdventureSceneController
    {
        public Dictionary<IInteractableView, AdventureComponent> SceneLookup { get; } = new Dictionary<IInteractableView, AdventureComponent>();

        public void Register(InteractableComponent component)
        {
            SceneLookup[component.Item] = component;
        }

        /// <summary>
        /// An item takes taps only while its step is live.
        /// </summary>
        public bool IsValidSceneItem(SceneItem sceneItem)
        {
            AdventureComponent component;
            return sceneItem is IInteractableView view && SceneLookup.TryGetValue(view, out component) && component.IsActive;
        }

        /// <summary>
        /// The item that became live last; feedback lines follow it.
        /// </summary>
        public AdventureSceneItem ActiveItem { get; private set; }

        public void UpdateFeedback(AdventureSceneItem activeItem)
        {
            ActiveItem = activeItem;
        }

        public void RemoveAllListeners()
        {
            foreach (AdventureComponent component in SceneLookup.Values)
            {
                component.OnBegin = delegate { };
                component.OnComplete = delegate { };
            }
        }
    }
}
