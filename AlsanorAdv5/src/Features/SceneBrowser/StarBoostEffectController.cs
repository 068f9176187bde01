/*
 * Drives the star boost effect on a StarBoostEffectView. Init snaps the effect on or off depending
 * on whether the boost service reports a running boost. ActivateAnimated fades the effect in, and
 * Hide fades it out. Each state sets four things together: the root object, the particle systems,
 * the canvas group alpha and the "_AdditiveColor" value on the background image's material. Hide
 * calls Deactivate once the color tween completes, so the root object is switched off only after
 * the fade.
 */
using DG.Tweening;
using Features.SceneBrowser.StarBoost;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Features.SceneBrowser
{
    public class StarBoostEffectController
    {
        private readonly StarBoostEffectView view;
        /// <summary>
        /// Seconds for every fade and color tween here.
        /// </summary>
        private const float TweenDuration = 1;
        /// <summary>
        /// Shader property the tint colors are written to; the background image's material must
        /// expose it.
        /// </summary>
        private const string AdditiveColorProperty = "_AdditiveColor";

        public StarBoostEffectController(StarBoostEffectView view)
        {
            this.view = view;
        }

        [Inject]
        public StarBoostStateService StarBoostStateService { private get; set; }

        public void Init()
        {
            if (StarBoostStateService.IsRunning())
            {
                ActivateImidiatley();
            }
            else
            {
                Deactivate();
            }
        }

        private void Deactivate()
        {
            view.MainGameObject.SetActive(false);
            view.ParicleSystems.ForEach(p => { p.Stop(); });
            view.ParticleCanvasGroup.alpha = 0f;
            view.BackgroundTintImage.material.SetColor(AdditiveColorProperty,
                view.BackgroundDefaultAdditiveColor);
        }

        private void ActivateImidiatley()
        {
            view.MainGameObject.SetActive(true);
            view.ParticleCanvasGroup.alpha = 1f;
            view.ParicleSystems.ForEach(p => { p.Play(); });
            view.BackgroundTintImage.material.SetColor(AdditiveColorProperty,
                view.BackgroundStarBoosterAdditiveColor);
        }
        
        public void ActivateAnimated()
        {
            view.MainGameObject.SetActive(true);
            view.ParticleCanvasGroup.alpha = 0f;
            // The particles start at once, but the canvas group stays at 0 for half a second and
            // then fades to 1 over one second.
            view.ParticleCanvasGroup.DOFade(1, TweenDuration).SetDelay(0.5f);
            view.ParicleSystems.ForEach(p => { p.Play(); });
            view.BackgroundTintImage.material.DOColor(view.BackgroundStarBoosterAdditiveColor, AdditiveColorProperty, TweenDuration);
        }

        public void Hide()
        {
            view.ParicleSystems.ForEach(p => { p.Stop(); });
            view.ParticleCanvasGroup.DOFade(0, TweenDuration);
            view.BackgroundTintImage.material.DOColor(view.BackgroundDefaultAdditiveColor, AdditiveColorProperty,
                TweenDuration).OnComplete(Deactivate);
        }
    }
}
