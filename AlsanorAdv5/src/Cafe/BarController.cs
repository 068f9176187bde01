/*
 * Runs the cafe bar scene: it keeps one controller per drink in a horizontal scroll list, covering
 * drinks received from others and drinks the player sent, and ticks their timers once a second.
 * Init builds the history button and tray controllers and keeps both buttons disabled until
 * ChildrenInitialized has found the drink selector. OnActivate registers drink and heart callbacks
 * with BarStateService, starts the schedules, and either runs the drinks tutorial or rebuilds
 * saved drinks, adding listeners only afterwards; OnDeactivate and Dispose undo this. The
 * drinkControllers list is the state shared by padding, the per-second tick, heart lookup and
 * removal.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using NLog;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Tutorial;
using Alsanor.Coroutines;
using static Alsanor.Services.SBS;

namespace Alsanor.Adv5.Cafe
{
	public class BarController : CafeSubSceneController<BarController, BarRoot>
	{
		[Inject]
		public BarStateService BarStateService { private get; set; }

		[Inject]
		public TutorialStateService TutorialStateService { private get; set; }

		/// <summary>
		/// Layout width per drink in pixels; it matches the 500 minimum width each
		/// DrinkViewController gives its layout element, so the padding math agrees with the real
		/// layout.
		/// </summary>
		private const int DrinkWidth = 500;
		private DrinkHistoryButtonController drinkHistoryButtonController;
		private DrinkTrayController drinkTrayController;
		private DrinkSelectorController drinkSelectorController;

		private IDisposable drinkExpirationSchedule;
		private IDisposable fetchOnlineUsersSchedule;
		private Future onlineStatusFuture;
		/// <summary>
		/// Holds both received and gifted drink controllers; only those not sent by the current
		/// user count toward the padding.
		/// </summary>
		private readonly List<DrinkViewController> drinkControllers = new List<DrinkViewController>();

		private readonly Log Log = Log.Logger<BarController>();

		public override IEnumerator Init()
		{
			SceneRoot.DrinkSelectorButton.enabled = false; //The button for the drink selector is only enabled when he is done loading.
			SceneRoot.TipShopButton.enabled = false;
			
			// The null checks let Init run again without building a second history button or tray
			// controller.
			if (drinkHistoryButtonController == null)
			{
				drinkHistoryButtonController = InjectionService.Inject<DrinkHistoryButtonController>(new DrinkHistoryButtonController(SceneRoot.DrinkHistoryButtonView));
				drinkHistoryButtonController.Init();
			}
			if (drinkTrayController == null)
			{
				drinkTrayController = InjectionService.Inject<DrinkTrayController>(new DrinkTrayController(SceneRoot.DrinkTray));
			}
			// Shows the default "?" until the first online count arrives.
			SetOnlineStatus();

			return base.Init();
		}

		protected override void OnActivate()
		{
			drinkTrayController.Init();
			UpdateScrollListSpacing();
			// Each activation starts the list at the fixed start offset, whatever scroll position
			// was left from last time.
			SceneRoot.ScrollRect.content.anchoredPosition = StartAnchoredPosition;

			// These callbacks are removed again in OnDeactivate; without that pairing a later
			// activation would add drinks twice.
			BarStateService.SetReceivedDrinkCallback(DrinkAdded);
			BarStateService.SetReceivedHeartCallback(HeartAdded);
			InitUpdateLoop();
			UpdateOnlinePlayers();
			drinkHistoryButtonController.Update();

			// Button listeners are added only after the tutorial command or the drink rebuild
			// finishes, so the buttons do nothing before then; the coroutine is cancelled with the
			// scene root's game object.
			StartTutorialOrInitDrinks().ContinueWith(() => { AddListeners(); })
									.StartAndCatch(GameObjectCancelation.CreateCancelationToken(SceneRoot.gameObject));
		}

		private IEnumerator StartTutorialOrInitDrinks()
		{
			// While a cafe tutorial is unfinished only the tutorial command runs, and no saved
			// drinks are rebuilt.
			if (TutorialIsActive())
			{
				return InjectionService.Inject<StartCafeDrinksTutorialCommand>(new StartCafeDrinksTutorialCommand()).Execute();
			}

			InitReceivedDrinks();
			InitGiftedDrinks();

			return Coroutines.Coroutines.Empty();
		}

		/// <summary>
		/// Drinks are cleared and schedules stopped on each deactivation; OnActivate rebuilds
		/// everything from BarStateService.
		/// </summary>
		protected override void OnDeactivate()
		{
			ClearDrinks();
			RemoveSpecificListeners();

			BarStateService.UnsetDrinkReceivedCallback(DrinkAdded);
			BarStateService.UnsetReceivedHeartCallback(HeartAdded);

			StopScheduledActions();
		}

		public override IEnumerator ChildrenInitialized()
		{
			// The drink selector only exists once child scenes are loaded, which is why the
			// selector and tip buttons stay disabled until here.
			drinkSelectorController = SceneLoader.GetLoadedController<DrinkSelectorController>();
			drinkSelectorController.AddCloseCallback(OnDrinkSelectorClose);
			SceneRoot.DrinkSelectorButton.enabled = true;
			SceneRoot.TipShopButton.enabled = true;
			return base.ChildrenInitialized();
		}

		public override void Dispose()
		{
			StopScheduledActions();
			drinkSelectorController.SafeDispose();
			drinkSelectorController = null;
			ClearDrinks();
			base.Dispose();
		}

		/// <summary>
		/// Setting the fields to null lets the null checks in InitUpdateLoop schedule fresh actions
		/// on the next activation.
		/// </summary>
		private void StopScheduledActions()
		{
			drinkExpirationSchedule.SafeDispose();
			drinkExpirationSchedule = null;
			fetchOnlineUsersSchedule.SafeDispose();
			fetchOnlineUsersSchedule = null;
		}

		private void UpdateScrollListSpacing()
		{
			var countNotOwnDrinks = drinkControllers.Count(d => !IsOwnDrink(d.DrinkState));
			var contentPosition = SceneRoot.ScrollRect.content.anchoredPosition; //HACK. Otherwise the scrollrect moves the content a bit upwards.
			// Right padding fills half the screen minus the received drinks' width, never below
			// zero: on a 1920 wide screen one drink gives 960 - 500 = 460, and two or more give 0.
			SceneRoot.ReceivedDrinksParentLayoutGroup.padding.right = Mathf.Max(0, Screen.width / 2 - countNotOwnDrinks * DrinkWidth);
			SceneRoot.ScrollRect.content.anchoredPosition = contentPosition;
		}

		private void ClearDrinks()
		{
			// RemoveDrink removes each controller from drinkControllers, so the loop runs over a
			// copy to avoid changing the list it iterates.
			var list = new List<DrinkViewController>(drinkControllers);
			list.ForEach(RemoveDrink);
			list.Clear();
			drinkControllers.Clear();
		}

		protected override void AddListeners()
		{
			SceneRoot.DrinkSelectorButton.onClick.AddListener(OpenDrinkSelector);
			SceneRoot.TipShopButton.onClick.AddListener(OpenTipShop);
			drinkHistoryButtonController.AddListener();

			base.AddListeners();
		}

		private void RemoveSpecificListeners()
		{
			// RemoveAllListeners clears every listener on these buttons, including any added
			// outside this class.
			SceneRoot.DrinkSelectorButton.onClick.RemoveAllListeners();
			SceneRoot.TipShopButton.onClick.RemoveAllListeners();
			drinkHistoryButtonController.RemoveListener();
		}

		protected override void OnTransitionProgress(float progress)
		{
		}

		private void InitUpdateLoop()
		{
			if (fetchOnlineUsersSchedule == null)
			{
				// Refreshes the online player count every five minutes while the bar is active.
				fetchOnlineUsersSchedule = Scheduler.Schedule(GetType().ToString(), UpdateOnlinePlayers, TimeSpan.FromMinutes(5), true);
			}
			if (drinkExpirationSchedule == null)
			{
				// The once-a-second tick drives each drink's countdown and expiry through Update.
				drinkExpirationSchedule = Scheduler.ScheduleSecond(GetType().ToString(), Update);
			}
		}

		private void Update()
		{
			foreach (DrinkViewController drink in drinkControllers)
			{
				drink.Update();
			}
		}

		private void UpdateOnlinePlayers()
		{
			onlineStatusFuture.SafeDispose(); //update status <- kill if we have a time-out (e.g. if a network change occurs)
			// Each answer replaces the label text; the cancellation token is tied to the scene
			// root, so a closed scene receives no late update.
			onlineStatusFuture = InjectionService.Inject<GetPlayersOnlineCommand>(new GetPlayersOnlineCommand())
				.Execute()
				.ContinueWith(amount =>
				{
					onlineStatusFuture = null;
					SetOnlineStatus(amount.ToString());
					
				}).Start(GameObjectCancelation.CreateCancelationToken(SceneRoot));

		}

		private void SetOnlineStatus(string amount = "?")
		{
			SceneRoot.MembersOnlineText.text = LocalisationService.GetText("cafe.drink_selection.online", "amount", amount);
		}

		private void InitReceivedDrinks()
		{
			var receivedDrinks = BarStateService.GetReceivedDrinks();
			foreach (DrinkState drinkState in receivedDrinks)
			{
				// Rebuilt drinks use ShowAgain rather than Serve, so their timers resume without
				// playing the serve again.
				CreateReceivedDrink(drinkState).ShowAgain();
			}
		}

		private void InitGiftedDrinks()
		{
			// Gifted drinks stay hidden until the received-drinks tutorial has been seen.
			if (!TutorialStateService.HasSeenCafeReceivedDrinksTutorial())
			{
				return;
			}

			var giftedDrinks = BarStateService.GetGiftedDrinks(false);
			foreach (DrinkState drink in giftedDrinks)
			{
				CreateGiftedDrink(drink).ShowAgain();
			}
		}

		private static readonly Vector2 StartAnchoredPosition = new Vector2(-700, 0);

		private DrinkViewController CreateGiftedDrink(DrinkState drinkState)
		{
			// Gifted drinks are first registered with the tray, and the parent it returns holds
			// the view; received drinks go straight under ReceivedDrinksParent.
			var receivedDrinksParent = drinkTrayController.AddDrink(drinkState, SceneRoot.ReceivedDrinksParent);
			var prefab = SceneRoot.GiftedDrinkPrefab;
			return CreateDrink(drinkState, prefab, receivedDrinksParent);
		}

		public DrinkViewController CreateReceivedDrink(DrinkState drinkState)
		{
			var receivedDrinksParent = SceneRoot.ReceivedDrinksParent;
			var prefab = SceneRoot.ReceivedDrinkPrefab;
			return CreateDrink(drinkState, prefab, receivedDrinksParent);
		}

		private DrinkViewController CreateDrink(DrinkState drink, DrinkView prefab, Transform parent)
		{
			// Views come from the spawn pool and are reset to the parent's origin, since a pooled
			// view may keep an old position.
			DrinkView drinkView = SceneRoot.DrinkViewPool.Spawn(prefab, parent);
			drinkView.transform.TrySetAnchoredPosition(Vector2.zero);

			drinkView.DrinkImage.sprite = SceneRoot.DrinkLibrary.GetDrinkSprite(drink.Data.DrinkType);
			drinkView.DrinkImage.preserveAspect = true;
			drinkView.DrinkImage.SetNativeSize();
			
			drinkView.DrinkReflectionImage.sprite = SceneRoot.DrinkLibrary.GetDrinkReflectionSprite(drink.Data.DrinkType);
			drinkView.DrinkReflectionImage.preserveAspect = true;
			drinkView.DrinkReflectionImage.SetNativeSize();

			DrinkViewController controller;
			// The controller type follows the sender, not which Create method was called: any
			// drink whose sender is the current user gets a GiftedDrinkViewController.
			if (IsOwnDrink(drink))
			{
				controller = InjectionService.Inject<GiftedDrinkViewController>(new GiftedDrinkViewController());
			}
			else
			{
				controller = InjectionService.Inject<ReceivedDrinkViewController>(new ReceivedDrinkViewController());
			}
			controller.Init(drinkView, drink);

			drinkControllers.Add(controller);
			UpdateScrollListSpacing(); // <-- if padding changes a lot: HORIZONTAL SCROLL BAR RESIZES
			return controller;
		}

		private static bool IsOwnDrink(DrinkState drinkState)
		{
			return drinkState.SenderId == Authentication.GetUserContext().user_id;
		}

		public void RemoveDrink(DrinkViewController drinkViewController)
		{
			// Only gifted controllers were added to the tray, so only they are removed from it.
			if (drinkViewController is GiftedDrinkViewController)
			{
				drinkTrayController.RemoveDrink(drinkViewController.DrinkState);
			}

			drinkControllers.Remove(drinkViewController);
			drinkViewController.Destroy(SceneRoot.DrinkViewPool);

			UpdateScrollListSpacing(); // <-- if padding changes a lot: HORIZONTAL SCROLL BAR RESIZES
		}

		private void OpenDrinkSelector()
		{
			FocusOnDrinkTray();
			drinkHistoryButtonController.Display(false);
			drinkSelectorController.Display();
		}

		private void OnDrinkSelectorClose()
		{
			drinkHistoryButtonController.Display(true);
		}

		private void OpenTipShop()
		{
			var tipShopController = SceneLoader.GetLoadedController<TipShopController>();
			tipShopController?.Display();
		}

		public void FocusOnDrinkTray()
		{
			// Scrolls to normalized position 0, the left end where the tray sits, over half a
			// second.
			SceneRoot.ScrollRect.DOHorizontalNormalizedPos(0, 0.5f);
		}

		private void DrinkAdded(DrinkState drinkState)
		{
			// The player's own drinks are always shown and served, even during the tutorial;
			// drinks from others are dropped until both tutorials are done.
			if (IsOwnDrink(drinkState))
			{
				CreateGiftedDrink(drinkState).Serve();
			}
			else
			{
				if (TutorialIsActive())
				{
					Log.Warn("Received Drink while Tutorial is active! Don't Show it !");
					return;
				}
				CreateReceivedDrink(drinkState).Serve();
			}
		}
		
		private void HeartAdded(HeartState heartState)
		{
			if (TutorialIsActive())
			{
				Log.Warn("Received Hearts while Tutorial is active! Don't show them.");
				return;
			}
			
			// The cast gives null when the matching drink is a received one, so only the player's
			// own drinks play the heart animation; the history button is notified in every case
			// once the tutorial is done.
			var userGiftedDrink = drinkControllers.FirstOrDefault(drink => drink.MatchesDrinkId(heartState.Data.Id)) as GiftedDrinkViewController;
			if (userGiftedDrink != null)
			{
				userGiftedDrink.PlayHeartReceivedAnimation(heartState.SenderId);
				Log.Debug("Heart received in bar: " + heartState.SenderId);
			}
			drinkHistoryButtonController.ReceivedTip();	   
		}

		private bool TutorialIsActive()
		{
			// The tutorial counts as active until both the received-drinks and gift-drinks
			// tutorials have been seen.
			return !TutorialStateService.HasSeenCafeReceivedDrinksTutorial() || !TutorialStateService.HasSeenCafeGiftDrinksTutorial();
		}

		protected override void OnCloseAction()
		{
			// Listeners are removed when the bar closes, so its buttons stop responding before
			// deactivation.
			RemoveSpecificListeners();
			RemoveListeners();
			base.OnCloseAction();
		}
	}
}
