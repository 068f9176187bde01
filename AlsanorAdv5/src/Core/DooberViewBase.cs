using System;
using DG.Tweening;
using UnityEngine;

namespace Alsanor.Adv5.Core
{
    /// <summary>
    /// A flying reward (doober): the particles that carry a resource from where it was won to its
    /// counter in the HUD. One subclass per resource marks which prefab is which; the settings of
    /// the flight are serialized here.
    /// </summary>
    public abstract class DooberViewBase : MonoBehaviour
    {
        /// <summary>
        /// Maps a resource amount to a particle count; an amount above a key shows that key's
        /// count (see DooberViewBaseExtensions).
        /// </summary>
        [Serializable]
        public class ResourceAmountToParticleAmountMap : SerializableDictionary<int, int> { }

        /// <summary>
        /// The ResourceType (by name) this doober flies for; unset, it is the class name without
        /// "Doober", so CoinDoober flies coins.
        /// </summary>
        [SerializeField]
        private string resourceName;

        public ParticleSystem ParticleSystem;
        public ParticleSystemTweener ParticleSystemTweener;

        /// <summary>
        /// Up to this amount one particle flies per resource unit.
        /// </summary>
        public int MaxAmount = 10;

        public ResourceAmountToParticleAmountMap ResourceToDooberAmountMap = new ResourceAmountToParticleAmountMap();

        /// <summary>
        /// Seconds the particles burst out before they fly, where a flourish is shown.
        /// </summary>
        public float FlourishDuration = 0.5f;

        public float TweenDuration = 0.8f;
        public float TweenDelay = 0.05f;
        public DooberPathType PathType = DooberPathType.Bezier;
        public Ease Ease = Ease.InQuad;

        /// <summary>
        /// What this doober carries, set for every flight.
        /// </summary>
        [NonSerialized]
        public DooberResource DooberResource;

        public string Name
        {
            get { return string.IsNullOrEmpty(resourceName) ? GetType().Name.Replace("Doober", string.Empty) : resourceName; }
        }
    }
}
