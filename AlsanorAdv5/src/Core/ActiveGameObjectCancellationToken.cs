/*
 * Extends the coroutine library's CancellationToken so it also counts as cancelled while the given
 * GameObject is inactive in the hierarchy, including when a parent is inactive. The check runs on
 * every read, so reactivating the object clears it unless the base token was cancelled.
 */
using UnityEngine;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Core
{
    public class ActiveGameObjectCancellationToken : CancellationToken
    {
        readonly GameObject _gameobject;
        public ActiveGameObjectCancellationToken(GameObject gameobject)
        {
            _gameobject = gameobject;
        }

        public override bool IsCanceled
        {
            get
            {
                return base.IsCanceled || !_gameobject.activeInHierarchy;
            }
        }
    }
}
