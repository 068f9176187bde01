/*
 * Holds a hold indicator's timeline director, its arrow object and the speed at which its progress
 * rewinds.
 */
using UnityEngine;
using UnityEngine.Playables;

namespace Alsanor.Adv5.Island
{
    public class StorageHoldIndicatorView : MonoBehaviour
    {
        public PlayableDirector PlayableDirector;
        public GameObject Arrow;
        public float RevertAnimationSpeed = 8f;
    }
}
