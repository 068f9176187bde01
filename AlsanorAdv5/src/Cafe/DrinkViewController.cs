/*
 * Base controller for one drink in the bar. It binds a pooled DrinkView and counts down the
 * drink's remaining time. Once time runs out it plays the expire animation, collapses the slot and
 * removes the drink through a command. The countdown only runs once Serve or ShowAgain has set the
 * state; BarController calls Update once a second. Subclasses supply listeners and may extend
 * serving and the out animation.
 */
using System;
using System.Collections;
using DG.Tweening;
using PathologicalGames;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Cafe
{
	public abstract class DrinkViewController
	{
		[Inject]
		public IScheduler Scheduler { private get; set; }

		[Inject]
		public InjectionService InjectionService { protected get; set; }

		[Inject]
		public LocalisationService LocalisationService { protected get; set; }

		public DrinkState DrinkState { get; private set; }

		protected DrinkView cmv;
		protected DrinkViewState drinkViewState;
		protected readonly int ChugDrinkTrigger = Animator.StringToHash("chug");

		private readonly int ExpireDrinkTrigger = Animator.StringToHash("expire");

		private readonly Vector2 DrinkLayoutSize = new Vector2(500, 500);


		public virtual void Init(DrinkView view, DrinkState drinkState)
		{
			DrinkState = drinkState;
			cmv = view;
			cmv.DrinkRectTransform.anchoredPosition = Vector2.zero;
			cmv.TimerTxt.text = string.Empty;
			// The fixed 500 by 500 minimum size is the width BarController assumes per drink;
			// CollapseSpace later shrinks it to zero.
			cmv.LayoutElement.minWidth = DrinkLayoutSize.x;
			cmv.LayoutElement.minHeight = DrinkLayoutSize.y;
			AddListeners();

			Update();
		}

		public void Update()
		{
			// Expired drinks are skipped, so the out animation starts once even though the tick
			// keeps running.
			if (drinkViewState == DrinkViewState.Served || drinkViewState == DrinkViewState.ShownOnce)
			{
				TimeSpan timeLeft = DrinkState.TimeLeft(Scheduler);
				cmv.TimerTxt.text = LocalisationService.GetShortLocalizedTimeSpan(timeLeft);
				UpdateTimeLeft(timeLeft);
			}
		}

		protected virtual void UpdateTimeLeft(TimeSpan timeleft)
		{
			// Only strictly negative time expires the drink: at exactly zero it waits for the next
			// tick.
			if (timeleft.TotalSeconds < 0)
			{
				drinkViewState = DrinkViewState.Expired;
				ShowDrinkOutAnimation(ExpireDrinkTrigger);
			}
		}

		public bool MatchesDrinkId(string dataId)
		{
			return DrinkState.Data.Id == dataId;
		}

		protected abstract void AddListeners();

		public virtual void Serve()
		{
			drinkViewState = DrinkViewState.Served;
		}

		/// <summary>
		/// A drink rebuilt from the saved state was served before: its timer counts down again,
		/// without the serve.
		/// </summary>
		public void ShowAgain()
		{
			drinkViewState = DrinkViewState.ShownOnce;
		}

		protected virtual void ShowDrinkOutAnimation(int animationTrigger)
		{
			cmv.Animator.SetTrigger(animationTrigger);
			// After the trigger, waits 1.5 seconds, tweens the layout's minimum size to zero over
			// 0.55 seconds so the neighbours close the gap, then runs RemoveConsumedDrinkCommand
			// with this controller.
			animationFuture = Coroutines.Coroutines
				.ContinueWith(Coroutines.Coroutines.Yield<WaitForSeconds>(AwaitConstants.WaitOneAndHalfSecond), () => CollapseSpace())
				.ContinueWith(() => { InjectionService.Inject<RemoveConsumedDrinkCommand>(new RemoveConsumedDrinkCommand(this)).Execute(); })
				.StartAndCatch();
		}

		private IEnumerator CollapseSpace()
		{
			return cmv.LayoutElement.DOMinSize(Vector2.zero, 0.55f).Await();
		}

		private Future<object> animationFuture;

		public void Destroy(SpawnPool pool)
		{
			// Cancels a pending out sequence so it does not act on a view already back in the
			// pool.
			animationFuture.SafeDispose();
			pool.Despawn(cmv);
			// Parents the view back under the pool, which also takes it out of the layout group it
			// sat in.
			cmv.transform.SetParent(pool.transform, false);
		}
	}
}
