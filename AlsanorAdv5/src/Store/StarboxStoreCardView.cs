/*
 * Starbox card view: icon prefabs to pick from, an info button, and the icon spawned at runtime
 * with its particle system.
 */
namespace Alsanor.Adv5.Store
{
    using UnityEngine;
    using UnityEngine.UI;

    public class StarboxStoreCardView : StoreCardView
    {
        public StarboxStoreCardIcon[] Icons;
        public Button OpenBoxInfoButton;

        [HideInInspector]
        public StarboxStoreCardIcon Icon;

        [HideInInspector]
        public ParticleSystem BoxParticleSystem;
    }
}
