/*
 * Drives the island play button. It shows a notification for a new scene, an energy discount badge
 * whose clock fill updates each second, a star boost icon, and a pulsing glow when there is enough
 * energy to play. Refresh recomputes all of these. The clock schedule starts once when a discount
 * is seen and is disposed when the fill reaches zero. A click opens spot-the-difference if either
 * developer PlayerPrefs flag is set, otherwise the scene browser.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Landmark;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.SpotTheDifference;
using Alsanor.Coroutines;
using static Alsanor.Adv5.Island.OpenLandmarkPopupCommand;

namespace Alsanor.Adv5.IslandUI
{
	public class PlayButtonViewController : NotificationIslandButtonController
	{
		private const  float GlowStrength = .5f;
		private const float GlowLoopTime = 3;
		private PlayButtonView view;
		private IDisposable clockUpdateAction;

		[Inject]
		public SceneStateService SceneStateService { private get; set; }

		[Inject]
		public EnergyStateService EnergyStateService { private get; set; }

		[Inject]
		public StarBoostStateService StarBoostStateService { private get; set; }

		[Inject]
		public IScheduler Scheduler { private get; set; }

		public void Init(PlayButtonView view)
		{
			// Kept as PlayButtonView so Refresh can reach the extra images; it is set before
			// Refresh runs below.
			this.view = view;
			base.Init(view);
			Refresh();
			SetEnabled(true);
		}

		private void OpenLandmarkPopup()
		{
			InjectionService.Inject(new OpenLandmarkPopupCommand(LandmarkConstants.AviaryId)).Execute();
		}

		public override void Refresh()
		{			
			// The badge shows 1 for a new scene, otherwise 0.
			notificationController.Display(SceneStateService.HasNewScene() ? 1 : 0, true);
			TryShowEnergyDiscountProgress();
			TryShowStarBoostIndicator();
			UpdateEnergyGlow();
		}

		private void TryShowStarBoostIndicator()
		{
			view.ActiveBoostIcon.gameObject.SetActive(StarBoostStateService.IsRunning());
		}

		private void TryShowEnergyDiscountProgress()
		{        
			if (EnergyStateService.AreScenesDiscounted())
			{
				view.EnergyDiscountBadgeFill.gameObject.SetActive(true);

				// Killing existing tweens and resetting rotation keeps repeated Refresh calls from
				// stacking rotation loops.
				view.ProgressBarGlow.DOKill();
				view.ProgressBarGlow.localRotation = Quaternion.identity;
				// One full turn every 3 seconds, looped endlessly with incremental rotation.
				view.ProgressBarGlow.DOLocalRotate(VectorConstants.Vector3Forward360, GlowLoopTime, RotateMode.FastBeyond360)
				                     .SetLoops(-1, LoopType.Incremental);
				view.ProgressParticles.gameObject.SetActive(true);

				// The null check keeps a single per-second clock update; DisposeUpdateClockAction
				// clears it so a later discount can start a new one.
				if (clockUpdateAction == null)
				{
					UpdateClockBadge();
					clockUpdateAction = Scheduler.ScheduleSecond(GetType().ToString(), UpdateClockBadge);
				}
			}
			else
			{
				view.ProgressParticles.gameObject.SetActive(false);
				view.ProgressBarGlow.DOKill();
				view.EnergyDiscountBadgeFill.gameObject.SetActive(false);
			}
		}

	    private void UpdateEnergyGlow()
	    {
		    if (EnergyStateService.HasEnoughEnergyToPlayScene())
		    {
			    view.GlowImage.DOKill();
			    view.GlowImage.Alpha(0.2f);
			    // Fades alpha from 0.2 to 0.5 over 1.5 s and back, giving a 3 s pulse.
			    view.GlowImage.DOFade(GlowStrength, GlowLoopTime / 2).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InQuad);
		    }
		    else
		    {
			    view.GlowImage.DOKill();
			    view.GlowImage.Alpha(0f);
		    }
	    }

	    private void UpdateClockBadge()
		{
			float remainingDiscountTimeNormalized = EnergyStateService.GetRemainingDiscountTimeNormalized();
			view.EnergyDiscountBadgeFill.fillAmount = remainingDiscountTimeNormalized;

			// If no time remains, we can dispose the update. Then, the DiscountIndicator is refreshed, hiding it.
			if (remainingDiscountTimeNormalized == 0)
			{
				DisposeUpdateClockAction();
				Refresh();
			}
		}

		private void DisposeUpdateClockAction()
		{
			clockUpdateAction.SafeDispose();
			// Nulling lets TryShowEnergyDiscountProgress schedule the clock again next time a
			// discount is active.
			clockUpdateAction = null;
		}

		protected override void OnButtonClicked()
		{
			// Either developer flag routes the click to spot-the-difference instead of the scene
			// browser.
			if (PlayerPrefsUtil.GetBool(PlayerPrefsConstants.SpotTheDifferenceModeDev) ||
				PlayerPrefsUtil.GetBool(PlayerPrefsConstants.TimeAttackModeDev))
			{
				InjectionService.Inject(new OpenSpotTheDifferenceFromIslandCommand()).Execute();
			}
			else
			{
				InjectionService.Inject(new OpenSceneBrowserFromIslandCommand(view.ButtonTransform)).Execute();
			}
		}

		public override void Dispose()
		{
			DisposeUpdateClockAction();
			base.Dispose();
		}
	}
}
