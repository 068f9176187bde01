using UnityEngine;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Core
{
    public static class GameObjectCancelation
    {
        /// <summary>
        /// A token that cancels once the given object is destroyed.
        /// </summary>
        public static ICancellationToken CreateCancelationToken(GameObject gameObject)
        {
            return new GameObjectCancelationToken(gameObject);
        }

        /// <summary>
        /// A token bound to the component's object; a component already destroyed gives a token
        /// that is cancelled from the start.
        /// </summary>
        public static ICancellationToken CreateCancelationToken(Component component)
        {
            return new GameObjectCancelationToken(component != null ? component.gameObject : null);
        }
    }
}
