/*
 * Moves a particle system's live particles to a world position by tweening one pooled dummy
 * transform per particle slot and copying the dummies' positions back into the particles every
 * frame. TweenParticles runs Setup, which sets gravity, snapshots the particles and spawns
 * dummies, then starts the per-frame copy loop, and returns a coroutine that starts the dummy
 * tweens in batches. After the last batch and a further TweenDuration, Complete stops the loop,
 * restores gravity, stops and clears the system and despawns the dummies. The settings, particle
 * array and dummy lists are shared state that Setup fills before the loops read them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Alsanor.Coroutines;
using PathologicalGames;
using UnityEngine;

namespace Alsanor.Adv5.Core
{
    using Coroutines = Alsanor.Coroutines.Coroutines;
    public class ParticleSystemTweenerController : IDisposable
    {
        /// <summary>
        /// Replaced on each TweenParticles call and read by every later step, including Cleanup.
        /// </summary>
        ParticleSystemTweener.ParticleSystemTweenSettings settings;
        int numParticles;
        /// <summary>
        /// Holds the gravity curve captured in SetupGravity until RestoreGravity writes it back and
        /// sets it to None, so a second restore does nothing.
        /// </summary>
        OptionalResult<ParticleSystem.MinMaxCurve> storedGravity;
        /// <summary>
        /// Sized to maxParticles and refilled from the system each frame.
        /// </summary>
        ParticleSystem.Particle[] particles;

        readonly ParticleSystemTweener tweener;
        /// <summary>
        /// Holds only dummies whose tween has started, in particle order, so entry k here is also
        /// entry k of dummyParticles and matches particle k.
        /// </summary>
        List<Transform> activeDummyParticles = new List<Transform>();
        List<Transform> dummyParticles = new List<Transform>();
        readonly SpawnPool DooberPool = PoolManager.Pools["DooberPool"];

        /// <summary>
        /// Handle to the per-frame copy loop, kept so Dispose can stop it.
        /// </summary>
        Future updateparticlesFuture;

        public ParticleSystemTweenerController(ParticleSystemTweener tweener)
        {
            this.tweener = tweener;
        }

        /// <summary>
        /// Setup and the copy loop run as soon as this is called, not when the returned enumerator
        /// is first stepped; the extra TweenDuration wait lets the last batch's tweens finish
        /// before Complete.
        /// </summary>
        public IEnumerator TweenParticles(Vector3 toWorldPos, ParticleSystemTweener.ParticleSystemTweenSettings tweenSettings)
        {
            settings = tweenSettings;
            Setup();
            updateparticlesFuture = UpdateParticles().StartAndCatch();
            return TweenDummyParticles(toWorldPos)
                .ContinueWith(() => new WaitForSeconds(settings.TweenDuration))
                .ContinueWith(() => {
                    Complete();
                    return Coroutines.Empty();
                });
        }

        /// <summary>
        /// Stops only the copy loop; dummies, gravity and particles stay as they are until
        /// Complete.
        /// </summary>
        public void Dispose()
        {
            updateparticlesFuture.SafeDispose();
        }

        /// <summary>
        /// Disposing first stops the loop from writing dummy positions while the dummies are
        /// despawned and the system is cleared.
        /// </summary>
        public void Complete()
        {
            Dispose();
            Cleanup();
        }

        IEnumerator UpdateParticles()
        {
            // Ends on its own once the ParticleSystem object is destroyed, because a destroyed
            // Unity object tests as false.
            while (tweener.ParticleSystem)
            {
                UpdateParticlesWithDummyParticles();
                yield return null;
            }
        }

        /// <summary>
        /// Clearing the lists before spawning keeps dummy indices aligned with particle indices on
        /// a repeated run. One dummy is spawned for every slot up to maxParticles, not just for
        /// live particles.
        /// </summary>
        void Setup()
        {
            SetupGravity();
            dummyParticles.Clear();
            activeDummyParticles.Clear();
            numParticles = tweener.ParticleSystem.main.maxParticles;
            particles = new ParticleSystem.Particle[numParticles];
            tweener.ParticleSystem.GetParticles(particles);
            SpawnDummyParticles();
        }

        /// <summary>
        /// The curve is stored whether or not gravity is zeroed, so RestoreGravity always has a
        /// value to write back.
        /// </summary>
        void SetupGravity()
        {
            var hasGravityModifier = !settings.ContinueParticleSimulation;
            var main = tweener.ParticleSystem.main;
            storedGravity = OptionalResult.Create(main.gravityModifier);
            if (hasGravityModifier)
            {
                var gravityModifier = main.gravityModifier;
                gravityModifier.constant = 0;
                main.gravityModifierMultiplier = 0;
            }
        }

        void UpdateParticlesWithDummyParticles()
        {
            var hasGravityModifier = !settings.ContinueParticleSimulation;

            // Reread each frame because the system's own simulation changes the particles between
            // frames.
            tweener.ParticleSystem.GetParticles(particles);
            if (hasGravityModifier)
            {
                tweener.ParticleSystem.SetZeroVelocity(particles, -1);
            }
            else
            {
                tweener.ParticleSystem.SetZeroVelocity(particles, activeDummyParticles.Count);
            }
            tweener.ParticleSystem.UpdateParticlesPosition(particles,
                                        activeDummyParticles);
        }

        /// <summary>
        /// Starts as many dummies per frame as fit in the last frame's deltaTime, then waits
        /// TweenDelay. Example with TweenDelay 0.005 and deltaTime 0.016: the running delay goes
        /// 0.010, 0.015, then 0.020 after the third particle, which stops the batch, so three
        /// tweens start per batch.
        /// </summary>
        private IEnumerator TweenDummyParticles(Vector3 to)
        {
            int i = 0;
            while (i < numParticles)
            {
                float cumulativeDelay = settings.TweenDelay;
                do
                {
                    // The dummy must sit at its particle's world position first, because the tween
                    // path starts from dummyParticle.position.
                    dummyParticles[i].transform.position = tweener.ParticleSystem.GetWorldPositionFromParticlePosition(particles[i].position);
                    TweenDummyParticle(to, dummyParticles[i]);
                    activeDummyParticles.Add(dummyParticles[i]);
                    cumulativeDelay += settings.TweenDelay;
                    i++;
                } while (ShouldSpawnInThisFrame(cumulativeDelay) && i < numParticles);

                yield return new WaitForSeconds(settings.TweenDelay);
            }
        }

        bool ShouldSpawnInThisFrame(float delay)
        {
            return delay < Time.deltaTime;
        }

        void SpawnDummyParticles()
        {
            for (int x = 0; x < numParticles; x++)
            {
                dummyParticles.Add(SpawnDummyParticle(tweener.DummyParticleContainer));
            }
        }

        Transform SpawnDummyParticle(Transform parent)
        {
            // Spawned at the origin; TweenDummyParticles moves it to its particle before tweening.
            var dummyParticle = DooberPool.Spawn(settings.DummyParticlePrefab, Vector3.zero, Quaternion.identity);
            dummyParticle.SetParent(parent);
            return dummyParticle;
        }

        /// <summary>
        /// The default case is a two-point straight path; all three cases go through DOPath with
        /// CatmullRom interpolation and the configured ease.
        /// </summary>
        void TweenDummyParticle(Vector3 to, Transform dummyParticle)
        {
            Vector3[] path;
            switch (settings.PathType)
            {
                case DooberPathType.Bezier:
                    path = VectorUtils.BezierCurve(
                        dummyParticle.position,
                        to
                    );
                    break;
                case DooberPathType.ReverseBezier:
                    path = VectorUtils.ReverseBezierCurve(
                        dummyParticle.position,
                        to
                    );
                    break;
                default:
                    path = new[] {
                        dummyParticle.position,
                        to
                    };
                    break;
            }

            dummyParticle.DOPath(
                path,
                settings.TweenDuration,
                PathType.CatmullRom
            ).SetEase(settings.EaseType);
        }

        /// <summary>
        /// Gravity is restored before the system is stopped and cleared.
        /// </summary>
        void Cleanup()
        {
            RestoreGravity();
            CleanupParticleSystem();
            CleanupDummyParticles();
        }

        void RestoreGravity()
        {
            if (storedGravity.HasValue)
            {
                var main = tweener.ParticleSystem.main;
                main.gravityModifier = storedGravity.Value;
                // The multiplier is restored from the stored curve's constantMax, since
                // SetupGravity set it to zero.
                main.gravityModifierMultiplier = storedGravity.Value.constantMax;

                storedGravity = OptionalResult<ParticleSystem.MinMaxCurve>.None;
            }
        }

        /// <summary>
        /// Each tweened dummy is despawned and moved under settings.ObjectPool, and then both lists
        /// are emptied for the next run.
        /// </summary>
        void CleanupDummyParticles()
        {
            foreach (var activeDummyParticle in activeDummyParticles)
            {
                DooberPool.Despawn(activeDummyParticle);
                activeDummyParticle.SetParent(settings.ObjectPool);
            }
            dummyParticles.Clear();
            activeDummyParticles.Clear();
        }

        void CleanupParticleSystem()
        {
            // Stops emission, then Clear removes every remaining particle.
            tweener.ParticleSystem.Stop();
            tweener.ParticleSystem.Clear();
        }
    }
}
