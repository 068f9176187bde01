/*
 * Inspector references the play button controller animates: discount badge fill, boost icon, glow
 * image, progress glow and particles.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.IslandUI
{
	public class PlayButtonView : NotificationIslandButtonView
	{
		public Image EnergyDiscountBadgeFill;
		public Image ActiveBoostIcon;
	    public Image GlowImage;
		public RectTransform ProgressBarGlow;
		public ParticleSystem ProgressParticles;

		public Action onTestAction { get; set; }

		// Update is called once per frame
		void Update ()
		{
		    
		}
	}
}
