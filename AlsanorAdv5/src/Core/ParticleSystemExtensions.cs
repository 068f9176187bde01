using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Adv5.Core {
    public static class ParticleSystemExtensions {
        // Updates the passed particles with the transform positions of their respective dummy objects
        // The particles are updated, but not committed to the passed particle system, allowing them to
        // be set on multiple particle systems
        public static void UpdateParticlesPosition(this ParticleSystem particleSystem, ParticleSystem.Particle[] particles, List<Transform> dummyParticles) {
            // Expects particles to hold at least dummyParticles.Count entries. The whole array
            // length is committed, not just the entries that were updated.
            for (int i = 0; i < dummyParticles.Count; i++) {
                particles[i].position = particleSystem.GetParticlePositionFromWorldPosition(dummyParticles[i].position);
            }
            particleSystem.SetParticles(particles, particles.Length);
        }

        // Get the position of a particle on a particle system, based on its transforms simulation space setting
        public static Vector3 GetParticlePositionFromWorldPosition(this ParticleSystem particleSystem, Vector3 particleTransformPos) {
            // A local-space system needs its own position taken away. Rotation and scale are not
            // taken into account.
            if (particleSystem.main.simulationSpace == ParticleSystemSimulationSpace.Local) {
                return particleTransformPos - particleSystem.transform.position;
            }
            return particleTransformPos;
        }

        // Get the World Position based on the particle position and its transform simulation space setting
        public static Vector3 GetWorldPositionFromParticlePosition(this ParticleSystem particleSystem, Vector3 particlePos) {
            if (particleSystem.main.simulationSpace == ParticleSystemSimulationSpace.Local) {
                return particlePos + particleSystem.transform.position;
            }
            return particlePos;
        }

        /// <summary>
        /// Sets each particle's velocity to zero
        /// </summary>
        /// <param name="particleSystem"></param>
        /// <param name="particles"></param>
        /// <param name="count"></param>
        public static void SetZeroVelocity(this ParticleSystem particleSystem, ParticleSystem.Particle[] particles, int count = -1) {
            // A count of -1 means every entry in the array. The whole array is committed no matter
            // what count is given.
            count = (count != -1) ? count : particles.Length;

            for (int i = 0; i < count; i++) {
                particles[i].velocity = Vector3.zero;
            }
            particleSystem.SetParticles(particles, particles.Length);
        }

        public static IEnumerator WaitForCompletion(this ParticleSystem particleSystem) {
            // Also ends if the system is destroyed while waiting.
            while (particleSystem != null && particleSystem.IsAlive()) {
                yield return null;
            }
        }

        /// <summary>
        /// Stops the emission of new particles.
        /// </summary>
        /// <param name="particleSystem"></param>
        public static void StopEmission(this ParticleSystem particleSystem) {
            // The emission module is a struct handle. Setting the value writes straight through to
            // the system, so no assignment back is needed.
            var emission = particleSystem.emission;
            emission.enabled = false;
        }

        /// <summary>
        /// Starts the emission of new particles.
        /// </summary>
        /// <param name="particleSystem"></param>
        public static void StartEmission(this ParticleSystem particleSystem) {
            var emission = particleSystem.emission;
            emission.enabled = true;
        }

        public static void SetStartColor(this ParticleSystem particleSystem, Color color) {
            var main = particleSystem.main;
            main.startColor = color;
        }

        /// <summary>
        /// lifetimeLoss multiplies the remaining lifetime, so 0.5 halves it. The array must be big
        /// enough, because GetParticles fills only up to its length.
        /// </summary>
        public static void ReduceParticlesLifetime(this ParticleSystem particleSystem, ParticleSystem.Particle[] particles, float lifetimeLoss) {
            var particleCount = particleSystem.GetParticles(particles);
            for (int i = 0; i < particleCount; i++) {
                particles[i].remainingLifetime *= lifetimeLoss;
            }
            particleSystem.SetParticles(particles, particleCount);
        }
    }
}
