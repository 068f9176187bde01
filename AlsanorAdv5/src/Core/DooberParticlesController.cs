/*
 * Drives a doober's particle burst and its flight to a target. PlayEffect configures the particle
 * system and registers a tweener controller. It returns a coroutine that waits for the flourish,
 * may turn off collision, then tweens the particles. Controllers are kept so
 * CompleteAllParticleTweens can finish them all and Dispose can dispose and clear them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Core
{
    using Coroutines = Alsanor.Coroutines.Coroutines;
    public class DooberParticlesController : IDisposable
    {
        private Transform objectPool;

        private GameObject dummyParticlePrefab;

        /// <summary>
        /// One controller is added per PlayEffect call, and the list only grows until Dispose
        /// clears it.
        /// </summary>
        private List<ParticleSystemTweenerController> controllers;

        private List<Future<object>> tweeningFutures;

        public DooberParticlesController(Transform objectPool, GameObject dummyParticlePrefab)
        {
            this.objectPool = objectPool;

            this.dummyParticlePrefab = dummyParticlePrefab;

            controllers = new List<ParticleSystemTweenerController>();
        }

        public void Dispose()
        {
            foreach (var controller in controllers)
            {
                controller.SafeDispose();
            }

            controllers.Clear();
        }

        public IEnumerator PlayEffect(DooberViewBase doober, Vector3 to, bool showFlourish, bool keepCollision, bool continueSimulation)
        {
            SetupParticleSystem(doober, showFlourish);

            var controller = new ParticleSystemTweenerController(doober.ParticleSystemTweener);
            controllers.Add(controller);

            // Runs the flourish wait, then collision removal, then the particle tween, each after
            // the previous one finishes.
            return Coroutines.ContinueWith(Coroutines.ContinueWith(DelayAnimation(doober, showFlourish), () =>
                {
                    RemoveCollision(doober, showFlourish, keepCollision);
                })
                , () => TweenParticles(controller, doober, to, continueSimulation));
        }

        private void SetupParticleSystem(DooberViewBase doober, bool showFlourish)
        {
            // Caps maxParticles at the count derived from the resource amount and clears old
            // particles so the burst starts from none.
            var particleAmount = doober.GetDooberParticleAmountByResourceAmount();
            ParticleSystem.MainModule main = doober.ParticleSystem.main;
            main.maxParticles = particleAmount;
            doober.ParticleSystem.Clear();
            ParticleSystem.CollisionModule collision = doober.ParticleSystem.collision;
            collision.enabled = true;

            // With a flourish the system plays its own emission. Without one, every particle is
            // emitted at once, since no delay precedes the tween.
            if (showFlourish)
            {
                doober.ParticleSystem.Play();
            }
            else
            {
                doober.ParticleSystem.Emit(particleAmount);
            }
        }

        private IEnumerator DelayAnimation(DooberViewBase doober, bool showFlourish)
        {
            // Waits FlourishDuration seconds only when a flourish is shown.
            return showFlourish ? Coroutines.Yield(new WaitForSeconds(doober.FlourishDuration)) : Coroutines.Empty();
        }

        private static void RemoveCollision(DooberViewBase doober, bool showFlourish, bool keepCollision)
        {
            // Collision stays on only when a flourish is shown and keepCollision is true; a false
            // showFlourish disables it regardless.
            if (!showFlourish || !keepCollision)
            {
                ParticleSystem.CollisionModule collision = doober.ParticleSystem.collision;
                collision.enabled = false;
            }
        }

        private IEnumerator TweenParticles(ParticleSystemTweenerController controller, DooberViewBase doober, Vector3 to, bool continueSimulation)
        {
            var settings = new ParticleSystemTweener.ParticleSystemTweenSettings
            {
                TweenDuration = doober.TweenDuration,
                PathType = doober.PathType,
                EaseType = doober.Ease,
                TweenDelay = doober.TweenDelay,
                ContinueParticleSimulation = continueSimulation,
                DummyParticlePrefab = dummyParticlePrefab,
                ObjectPool = objectPool,
            };

            return controller.TweenParticles(to, settings);
        }

        /// <summary>
        /// Calls Complete on every controller registered since the last Dispose.
        /// </summary>
        public void CompleteAllParticleTweens()
        {
            foreach (var controller in controllers)
            {
                controller.Complete();
            }
        }
    }
}
