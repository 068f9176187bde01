/*
 * Icon prefab component that exposes the particle system the starbox card reuses.
 */
namespace Alsanor.Adv5.Store
{
    using UnityEngine;

    public class StarboxStoreCardIcon : MonoBehaviour
    {
        public ParticleSystem ParticleSystem;
    }
}
