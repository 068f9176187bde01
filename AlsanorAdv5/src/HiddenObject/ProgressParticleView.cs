/*
 * Holds a star particle's particle system and its two tint colors.
 */
using UnityEngine;

namespace Alsanor.Adv5.HiddenObject {
    public class ProgressParticleView : MonoBehaviour {
        public ParticleSystem StarParticleSystem;
        public Color StarProgressColor;
        public Color BoostProgressColor;
    }
}
