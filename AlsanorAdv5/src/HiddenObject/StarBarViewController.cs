/*
 * Drives the star progress bar on the highscore view, with one injected StarViewController per
 * StarView, a shared tooltip, and star particles that fly to the current target star. Init must
 * run first: it clears the particle container, builds the tooltip, and creates the sub-controllers
 * from the scene's star progress. Later calls reach the sub-controllers by index, so progress and
 * value arrays need at least one entry per star. Dispose disposes each sub-controller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.HiddenObject {
    public class StarBarViewController : IDisposable {
        /// <summary>
        /// Animator trigger hashes: a score punch for each particle, and the tooltip's booster
        /// merge animation.
        /// </summary>
        readonly int CenterScorePunchTrigger = Animator.StringToHash("punch");
        readonly int MergeBoosterScoreTrigger = Animator.StringToHash("merge_boost");
        
        List<StarViewController> controllers;
        HighscoreView highscoreView;

        StarTooltipController starTooltipController;

        [Inject]
        public HiddenObjectSession Session { get; set; }

        [Inject]
        public InjectionService InjectionService { get; set; }


        public void Init(HighscoreView view) {
            this.highscoreView = view;
            highscoreView.StarParticleContainer.RemoveChildren();
            InitStarTooltipController();
            CreateSubControllers();
        }

        void InitStarTooltipController() {
            starTooltipController = new StarTooltipController(highscoreView.StarToolTip);
        }

        void CreateSubControllers() {
            controllers = new List<StarViewController>();

            var progress = Session.Scene.GetStarsProgress();

            for (int i = 0; i < highscoreView.StarBar.Length; i++) {
                var value = progress[i];
                var starView = highscoreView.StarBar[i];
                // The last star gets no next star, because i > Length - 2 only when i == Length -
                // 1; with three stars, index 2 gets null.
                var nextStar = i > highscoreView.StarBar.Length - 2 ? null : highscoreView.StarBar[i + 1];
                var controller = InjectionService.Inject(new StarViewController());
                // The last argument is true only for the star whose index equals
                // Session.Scene.Stars; for example, Stars = 2 flags index 2.
                controller.Init(starView, nextStar, value, starTooltipController, Session.Scene.Stars == i);
                controllers.Add(controller);
            }
        }

        public void MergeStarBoosterProgress() {
            var progress = Session.Scene.GetStarsProgress();
            for (int i = 0; i < controllers.Count; i++) {
                controllers[i].FillUpBoostProgress(progress[i]);
            }

            // The merge animation fires after every star has taken its boost progress.
            highscoreView.StarToolTip.Animator.SafeSetTrigger(MergeBoosterScoreTrigger);
        }

        public void InitStarAnimations() {
            for (int i = 0; i < controllers.Count; i++) {
                controllers[i].InitStarAnimation();
            }

            if (Session.Scene.IsMastered()) {
                starTooltipController.Hide();
            }
        }

        public IEnumerator UpdateStarBar(float[] values, bool booster = false) {
            // Chains one UpdateStarBar per star so the stars update one after another. Each lambda
            // captures its own copies of controller and percentage, which are declared inside the
            // loop.
            var result = Alsanor.Coroutines.Coroutines.Empty();
            for (int i = 0; i < controllers.Count; i++) {
                var controller = controllers[i];
                var percentage = values[i];
                result = result.ContinueWith(() => controller.UpdateStarBar(percentage, booster));
            }

            return result;
        }

        public IEnumerator SpawnParticles() {
            // A mastered scene spawns nothing. Otherwise five particles launch one after another,
            // at x offsets 0, -40, 0, -5 and 35.
            if (Session.Scene.IsMastered()) {
                return Alsanor.Coroutines.Coroutines.Empty();
            }

            return SpawnStarParticle(0)
                .ContinueWith(() => SpawnStarParticle(-40))
                .ContinueWith(() => SpawnStarParticle(0))
                .ContinueWith(() => SpawnStarParticle(-5))
                .ContinueWith(() => SpawnStarParticle(35));
        }

        public IEnumerator SpawnBoosterParticles() {
            // Same five-offset sequence as SpawnParticles, but with booster-colored particles that
            // start 200 units lower.
            if (Session.Scene.IsMastered()) {
                return Alsanor.Coroutines.Coroutines.Empty();
            }

            return SpawnBoosterParticle(0)
                .ContinueWith(() => SpawnBoosterParticle(-40))
                .ContinueWith(() => SpawnBoosterParticle(0))
                .ContinueWith(() => SpawnBoosterParticle(-5))
                .ContinueWith(() => SpawnBoosterParticle(35));
        }

        public void InitFinalState(float[] baseValues, float[] boostValues) {
            
            for (int i = 0; i < controllers.Count; i++) {
                var controller = controllers[i];
                controller.InitFinalState(baseValues[i], boostValues[i], Session.Scene.Stars == i);
            }
            
            if (Session.Scene.IsMastered()) {
                starTooltipController.Hide();
            }
        }

        IEnumerator SpawnStarParticle(float xOffset) {
            // The target is read when this particle starts. A tooltip Move that changes
            // CurrentParticleTarget in between redirects the later particles.
            Vector3 target = StarViewController.CurrentParticleTarget.transform.position;

            var particle = CreateStarParticles(xOffset, false);

            var bezierCurve = VectorUtils.RandomBezierCurve(particle.position, target);

            var sequence = DOTween.Sequence();
            // The punch trigger fires when the sequence starts, alongside a 0.3-second Catmull-Rom
            // path; Await ends when the path ends.
            sequence.AppendCallback(() => { highscoreView.HighscoreAnimator.SetTrigger(CenterScorePunchTrigger); });
            sequence.Join(particle.DOPath(bezierCurve, 0.3f, PathType.CatmullRom));

            return sequence.Await();
        }

        IEnumerator SpawnBoosterParticle(float xOffset) {
            Vector3 target = StarViewController.CurrentParticleTarget.transform.position;

            var particle = CreateStarParticles(xOffset, true);

            // Replaces the y of 0 set by CreateStarParticles, so booster particles start at
            // (xOffset, -200) in the container.
            particle.transform.localPosition = new Vector3(xOffset, -200, 0);

            var bezierCurve = VectorUtils.RandomBezierCurve(particle.position, target);

            var sequence = DOTween.Sequence();
            sequence.AppendCallback(() => { highscoreView.HighscoreAnimator.SetTrigger(CenterScorePunchTrigger); });
            sequence.Join(particle.DOPath(bezierCurve, 0.3f, PathType.CatmullRom));

            return sequence.Await();
        }


        RectTransform CreateStarParticles(float xOffset, bool booster) {
            // Each call instantiates a new particle under StarParticleContainer, which Init
            // clears. A booster particle gets BoostProgressColor, any other gets
            // StarProgressColor.
            var particle = GameObject.Instantiate(highscoreView.StarParticlePrefab);
            particle.StarParticleSystem.SetStartColor(!booster
                ? particle.StarProgressColor
                : particle.BoostProgressColor);
            particle.transform.SetParent(highscoreView.StarParticleContainer);

            particle.transform.localPosition = new Vector3(xOffset, 0, 0);

            return particle.transform as RectTransform;
        }

        public void Dispose() {
            // Requires Init to have run; controllers is null until then.
            foreach (var controller in controllers) {
                controller.SafeDispose();
            }
        }
    }
}
