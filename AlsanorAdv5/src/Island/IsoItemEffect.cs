/*
 * Controls a particle effect on an iso item. SetSorting changes the renderer's draw order.
 * SetActive switches emission, and when turning it off it also shortens the lifetime of live
 * particles through a reusable buffer. Awake must run first, because it caches the system and the
 * renderer.
 */
using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Island
{
    [RequireComponent(typeof(ParticleSystem))]
    public class IsoItemEffect : MonoBehaviour
    {
        private const float ParticleLifetimeLoss = 0.2f;
        
        private ParticleSystem system;
        private Renderer particleRenderer;
        private ParticleSystem.Particle[] particles;

        public void Awake()
        {
            system = gameObject.GetComponent<ParticleSystem>();
            particleRenderer = system.GetComponent<Renderer>();
        }

        public void SetSorting(int sortingLayerId, int sortingOrder)
        {
            particleRenderer.sortingLayerID = sortingLayerId;
            particleRenderer.sortingOrder = sortingOrder;
        }

        public void SetActive(bool value)
        {
            InitializeIfNeeded();

            var emission = system.emission;
            emission.enabled = value;

            if (!value)
            {
                // ParticleLifetimeLoss is passed through as the reduction amount. The buffer gives
                // the helper room for every particle the system can hold.
                system.ReduceParticlesLifetime(particles, ParticleLifetimeLoss);
            }
        }
        
        /// <summary>
        /// The buffer only ever grows. For example, raising maxParticles from 100 to 150 allocates
        /// a 150-slot array, while lowering it to 50 keeps the existing one.
        /// </summary>
        private void InitializeIfNeeded()
        {
            if (particles == null || particles.Length < system.main.maxParticles)
            {
                particles = new ParticleSystem.Particle[system.main.maxParticles];
            }
        }
    }
}
