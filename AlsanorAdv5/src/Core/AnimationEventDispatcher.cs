using System;
using UnityEngine;

namespace Alsanor.Adv5.Core
{
    /// <summary>
    /// Receives the events that animation clips fire and hands them to code: Action for a plain
    /// marker (for example the end of a hide animation), IndexedAction for a numbered one (the
    /// state an animation reached). Dispose drops every listener.
    /// </summary>
    public class AnimationEventDispatcher : MonoBehaviour, IDisposable
    {
        public event Action OnAction;

        public event Action<int> OnIndexedAction;

        /// <summary>
        /// Called by an animation event.
        /// </summary>
        public void Action()
        {
            var handler = OnAction;
            if (handler != null)
            {
                handler();
            }
        }

        /// <summary>
        /// Called by an animation event with its int parameter.
        /// </summary>
        public void IndexedAction(int index)
        {
            var handler = OnIndexedAction;
            if (handler != null)
            {
                handler(index);
            }
        }

        public void Dispose()
        {
            OnAction = null;
            OnIndexedAction = null;
        }

        private void OnDestroy()
        {
            Dispose();
        }
    }
}
