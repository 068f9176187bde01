/*
 * Runs the holiday sale island button, which shows a countdown, an icon for the sale's highlighted
 * reward, and a click that opens the holiday sale popup. Enabling first waits for in-app
 * purchasing to initialize. If the sale is still active and its store product exists, it loads the
 * icon, starts a per-second Refresh, adds the click listener, and only then runs the base enable.
 * Disabling disposes the pending enable chain and the per-second schedule before the base disable.
 * Init must run first because every other member reads the view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.LifeCycleSales;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using static Alsanor.Adv5.Services.StoreProductConfigExtensions;

namespace Alsanor.Adv5.IslandUI
{
	using Coroutines = Alsanor.Coroutines.Coroutines;
	public class HolidaySaleButtonViewController : AnimatedIslandButtonController
	{
		/// <summary>
		/// Set by Init; Refresh, SetEnabled and the click listener all dereference it.
		/// </summary>
		private HolidaySaleButtonView view;
		/// <summary>
		/// Pending enable chain, kept so DisposeScheduledEvents can dispose it when the button is
		/// disabled or disposed.
		/// </summary>
		private Future<object> displayFuture;
		private IDisposable updateCountdownSchedule;

		[Inject]
		public InjectionService InjectionService { private get; set; }

		[Inject]
		public HolidaySalesStateService HolidaySalesStateService { private get; set; }

		[Inject]
		public RewardControllerFactory RewardControllerFactory { private get; set; }

		[Inject]
		public IScheduler Scheduler { private get; set; }

		[Inject]
		public LocalisationService LocalisationService { private get; set; }

		[Inject]
		public InAppPurchasingService InAppPurchasingService { private get; set; }

		public void Init(HolidaySaleButtonView buttonView)
		{
			view = buttonView;
			Init(buttonView.Animator, buttonView.gameObject);
		}

		public override void Dispose()
		{
			// Stops the refresh schedule and any pending enable chain before the base class tears
			// down the button.
			DisposeScheduledEvents();
			base.Dispose();
		}

		public override void Refresh()
		{
			// In the last-chance phase the countdown is replaced by "!" rather than a time span.
			if(!HolidaySalesStateService.IsLastChance())
			{
				view.Text.text = LocalisationService.GetShortLocalizedTimeSpan(HolidaySalesStateService.GetTimeLeft());
			}
			else
			{
				view.Text.text = "!";			
			}

			// Refresh runs every second once scheduled, so an ended sale disables the button
			// within about a second, which also disposes the schedule.
			if(!HolidaySalesStateService.IsSaleActive())
			{
				SetEnabled(false);
			}

		}

		public override Future<object> SetEnabled(bool value)
		{
			// Returns an already started empty coroutine so callers always get a Future, even when
			// nothing changes.
			if (IsEnabled == value)
			{
				return Coroutines.Start(Coroutines.Empty());
			}

			if (value)
			{
				displayFuture = Coroutines.ContinueWith(
					InAppPurchasingService.AwaitServiceInitialized(),
					() =>
					{
						// Sale state is checked again inside the continuation because it may
						// change while the service initializes.
						if (HolidaySalesStateService.IsSaleActive())
						{
							var storeProductOptional = InAppPurchasingService.GetStoreProduct(HolidaySalesStateService.GetProductId());
							if (storeProductOptional.HasValue)
							{
								// Order: load sprite, schedule Refresh, add listeners, then base
								// enable, so the button appears with its text and icon already
								// set.
								return Coroutines.ContinueWith(
										Coroutines.ContinueWith(PrepareButton(), () =>
										{
										    AddListeners();
										    return;
										}),
										() => base.SetEnabled(true))
								  .StartAndCatch();
							}
						}

						// With no active sale or no store product, the chain ends here and the
						// button stays disabled.
						return Coroutines.Empty();
					}
					).StartAndCatch();

				return displayFuture;
			}

			DisposeScheduledEvents();

			return base.SetEnabled(false);
		}

		private void AddListeners()
		{
			// Removing first keeps exactly one OnButtonClicked listener across repeated enables.
			view.Button.onClick.RemoveListener(OnButtonClicked);
			view.Button.onClick.AddListener(OnButtonClicked);
		}

		private void OnButtonClicked()
		{
			InjectionService.Inject(new OpenHolidaySalePopupCommand(true)).Execute();
		}

		private IEnumerator PrepareButton()
		{
			return Coroutines.ContinueWith(
				LoadSprite(),
				ScheduleRefresh
			);
		}

		private void ScheduleRefresh()
		{
			Refresh();
			// Refresh runs once now so the text is right immediately, then every second under a
			// key taken from the full type name.
			updateCountdownSchedule = Scheduler.ScheduleSecond(GetType().ToString(), Refresh);
		}

		private void DisposeScheduledEvents()
		{
			displayFuture.SafeDispose();
			updateCountdownSchedule.SafeDispose();
		}

		private IEnumerator LoadSprite()
		{
			var iconController = GetIsoRewardController();

			return Coroutines.ContinueWith(iconController.GetGenericSprite(), (Sprite sprite) =>
			{
				var s = sprite;
				view.Item.sprite = s;
				return s;
			});
		}

		private RewardController GetIsoRewardController()
		{
			var rewardConfig = GetHighlightRewardConfig();
			return RewardControllerFactory.Create(rewardConfig);
		}

		private RewardConfig GetHighlightRewardConfig()
		{	
			var storeProductOptional = InAppPurchasingService.GetStoreProduct(HolidaySalesStateService.GetProductId());
			// Yields null when the product is missing; SetEnabled only reaches this after
			// confirming the product exists.
			return storeProductOptional.HasValue ? storeProductOptional.Value.Config.GetRewardToHighlight() : null;
		}
	}
}
