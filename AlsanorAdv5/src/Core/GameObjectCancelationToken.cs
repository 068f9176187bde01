using UnityEngine;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Core
{
    /// <summary>
    /// Cancels a routine once its object is destroyed, so work started for a view stops with the
    /// view. Unlike ActiveGameObjectCancellationToken, an object that is only hidden keeps it
    /// running.
    /// </summary>
    public class GameObjectCancelationToken : CancellationToken
    {
        private readonly GameObject gameObject;

        public GameObjectCancelationToken(GameObject gameObject)
        {
            this.gameObject = gameObject;
        }

        public override bool IsCanceled
        {
            get { return base.IsCanceled || gameObject == null; }
        }
    }
}
