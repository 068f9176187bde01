/*
 * Inspector references for the star boost effect: a root object, particles under a fading canvas
 * group, and the two background tint colors.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Features.SceneBrowser.StarBoost
{
    public class StarBoostEffectView : MonoBehaviour
    {
        public GameObject MainGameObject;
        public CanvasGroup ParticleCanvasGroup;
        public ParticleSystem[] ParicleSystems;
        
        [Header("Background Tint")]
        public Image BackgroundTintImage;
        public Color BackgroundDefaultAdditiveColor;
        public Color BackgroundStarBoosterAdditiveColor;
    }
}
