/*
 * Scene references for a hint button: the button, progress clock image, glowing orb, on/off icons
 * and particles.
 */
using UnityEngine.UI;
using UnityEngine;

namespace Alsanor.Adv5.PennyHunt {
	public class HintButtonView : MonoBehaviour { 
		public Button HintButton;
		public Image ProgressClock;
		public Transform GlowingOrb;
		public Image HintIconOn;
		public Image HintIconOff;
		public GameObject Particles;
		public ParticleSystem OrbParticles;

	}
}
