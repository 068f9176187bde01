/*
 * Declares only data: a particle system, a transform that holds dummy particles, and a nested
 * settings class that bundles tween timing, easing, path type, prefab and pool choices.
 */
using DG.Tweening;
using UnityEngine;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Core
{
	public class ParticleSystemTweener : MonoBehaviour
	{
		public class ParticleSystemTweenSettings
		{
			public float TweenDuration;
			public DooberPathType PathType;
			public Ease EaseType;
			public float TweenDelay;
			public bool ContinueParticleSimulation;
			public GameObject DummyParticlePrefab;
			public Transform ObjectPool;
		}

		public Transform DummyParticleContainer;

		public ParticleSystem ParticleSystem;
	}
}
