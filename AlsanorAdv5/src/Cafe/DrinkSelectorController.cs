/*
 * Runs the cafe's drink selection panel: it builds the drink slot list, keeps the cost, reward,
 * availability and online-count texts current, and slides the panel in and out. Init builds the
 * list and hides the tap-out area. Display refreshes the texts, hides the HUD, wires the buttons,
 * starts a once-per-second Update, then slides the panel in. Hide undoes this and removes the
 * listeners and the schedule, so Display has to run again before the buttons work. Drink slots
 * call back into Select and BuyDrinkRound.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine.EventSystems;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using TimeSpan = System.TimeSpan;

namespace Alsanor.Adv5.Cafe
{
	public class DrinkSelectorController : SceneController<DrinkSelectorController, DrinkSelectorRoot>, IBackButtonHandler
	{
		/// <summary>
		/// MainPanel sits at anchored x 0 when hidden and at -800 when shown; every slide tweens
		/// between these two values over 0.3 seconds.
		/// </summary>
		private const float SlideDuration = 0.3f;
		private const float SlideInPosition = -800f;
		
		/// <summary>
		/// Set by AddCloseCallback and invoked by Hide.
		/// </summary>
		private System.Action drinkSelectorCloseAction;
		private DrinkSelectorListController listController;
		/// <summary>
		/// Handle for the per-second Update; null means nothing is scheduled, and Display checks
		/// this before scheduling.
		/// </summary>
		private System.IDisposable updateSchedule;
		/// <summary>
		/// Pending online-count request; it is disposed before a new one starts and set to null
		/// when it completes.
		/// </summary>
		private Future onlineStatusFuture;

		/// <summary>
		/// Rebuilt by UpdateDrinkList; SetDrinksAvailable changes CanBeSend on these same objects
		/// and hands them to the list.
		/// </summary>
		private List<DrinkSlotState> availableDrinks;
		
		[Inject]
		public CafeController CafeController { get; set; }
		[Inject]
		public CafeConfigService CafeConfigService { get; set; }
		[Inject]
		public BarStateService BarStateService { get; set; }
		[Inject]
		public HudController HudController { private get; set; }
		[Inject]
		public TipShopStateService TipShopStateService { private get; set; }

		public override IEnumerator Init()
		{
			InitDrinksList();
			// The tap-out area stays hidden until Select shows it, so taps outside the list
			// deselect only while a slot is selected.
			DisableTapOutArea();

			return base.Init();
		}
		
		public override void Dispose()
		{
			RemoveListener();
			
			listController.SafeDispose();
			listController = null;
			
			// Drops the reference to the caller's callback and leaves an empty action in its
			// place.
			drinkSelectorCloseAction = () => { };
			
			base.Dispose();
		}

		public void Display()
		{
			// Shows the "?" placeholder until the request below returns the real count.
			SetOnlineStatus();
			UpdateOnlineStatus();
			Update();
			InitTexts();
			HudController.Hide();
			AddListeners();

			// Keeps a second Display call from scheduling Update twice; RemoveListener sets this
			// back to null on Hide.
			if (updateSchedule == null)
			{
				updateSchedule = Scheduler.ScheduleSecond(GetType().ToString(), Update);
			}

			FadeIn().StartAndCatch();
		}

		public void OnBackButton()
		{
			Close();
		}

		public void Select(DrinkSlotController drinkSlotController)
		{
			listController.Select(drinkSlotController);
			EnableTapOutArea();
		}

		/// <summary>
		/// Sets the flag on every slot state and pushes the list again; each slot wires its tap and
		/// confirm handlers only when the flag is true and dims itself otherwise.
		/// </summary>
		public void SetDrinksAvailable(bool value)
		{
			availableDrinks.ForEach(slot => slot.CanBeSend = value);
			
			listController.UpdateData(availableDrinks);
			listController.EnableDragging(value);
		}
		
		private void InitTexts()
		{
			SceneRoot.TitleText.text = LocalisationService.GetText("cafe.drink_selection.title");
			
			RewardConfig rewardConfig = TipShopStateService.State.GetDrinkReward(CafeConfigService.GetDrinkRewardTemplate());
			SceneRoot.DescriptionText.text = LocalisationService.GetText("cafe.drink_selection.description",
				"energy_icon", rewardConfig.ToTextMeshProIcon().ToFormattedString(string.Empty),
				"amount", rewardConfig.Amount);
			
			CostConfig costConfig = BarStateService.GetDrinkCost();
			string freeButtonText = LocalisationService.GetText("profile.naming.free_button");
			SceneRoot.CostText.text = LocalisationService.GetText("cafe.drink_selection.drink_cost",
				"currency", costConfig.CurrencyType.ToTextMeshProIcon().ToFormattedString(string.Empty),
				"amount", costConfig.Amount != 0 ? costConfig.Amount.ToString() : freeButtonText);
		}
		
		private void AddListeners()
		{
			SceneRoot.CloseButton.onClick.AddListener(Hide);
			SceneRoot.TapOut.onClick.AddListener(OnTapOut);
			SceneRoot.DebugResetTimerButton.onClick.AddListener(DebugSkipDrinkPenalty);
		}

		private void RemoveListener()
		{
			updateSchedule.SafeDispose();
			updateSchedule = null;
			
			SceneRoot.CloseButton.onClick.RemoveAllListeners();
			SceneRoot.TapOut.onClick.RemoveAllListeners();
			SceneRoot.DebugResetTimerButton.onClick.RemoveAllListeners();
		}
		
		/// <summary>
		/// A successful refill triggers InitTexts so the cost and reward texts are rebuilt.
		/// Example: 5 drinks per refill with 2 sent shows 3 of 5; with 5 sent the amount is 0 and
		/// the no-drinks key is used.
		/// </summary>
		private void UpdateDrinkAvailability()
		{
			if (BarStateService.TryRefillingDrinks())
			{
				InitTexts();
			}
			
			int drinksPerRefill = CafeConfigService.GetDrinksPerRefill();
			int amountAvailableDrinks = drinksPerRefill - BarStateService.State.DrinksSent;
			string textKey = amountAvailableDrinks != 0
				? "cafe.drink_selection.drinks_available"
				: "cafe.drink_selection.no_drinks_available";

			SceneRoot.DrinksAvailableText.text = LocalisationService.GetText(textKey, 
				"amount", amountAvailableDrinks, 
				"max_amount", drinksPerRefill);
		}

		private void UpdateOnlineStatus()
		{
			onlineStatusFuture.SafeDispose();
			// The request is started with a cancellation token tied to SceneRoot.
			onlineStatusFuture = InjectionService.Inject<GetPlayersOnlineCommand>(new GetPlayersOnlineCommand())
				.Execute()
				.ContinueWith(amount =>
				{
					// Cleared on completion, so a later UpdateOnlineStatus has nothing to dispose.
					onlineStatusFuture = null;
					SetOnlineStatus(amount.ToString());
				})
				.Start(GameObjectCancelation.CreateCancelationToken(SceneRoot));
		}

		private void SetOnlineStatus(string amount = "?")
		{
			SceneRoot.OnlineText.text = LocalisationService.GetText("cafe.drink_selection.online","amount", amount);
		}

		private void Update()
		{
			UpdateDrinkAvailability();
			UpdateDebugButton();
		}

		/// <summary>
		/// Takes every configured drink, leaves out ids returned by GetAvailableDrinkIdsToPurchase
		/// for the tip shop items (that lookup runs once per drink), wraps each remaining drink in
		/// a new slot state, then applies the current send availability.
		/// </summary>
		public void UpdateDrinkList()
		{
			availableDrinks = CafeConfigService
				.AllDrinks()
				.Where(c => !TipShopStateService.State.GetAvailableDrinkIdsToPurchase(CafeConfigService.TipShopItems).Contains(c.Id))
				.Select(c => new DrinkSlotState(c)).ToList();
			
			SetDrinksAvailable(BarStateService.CanSendDrinks());
		}
		
		private void UpdateDebugButton()
		{
			// The reset button appears only in the CI environment, and only while drinks cannot be
			// sent.
			if (AppEnvironment.GetCurrent() == AppEnvironment.CI)
			{
				SceneRoot.DebugResetTimerButton.gameObject.SetActive(BarStateService.CanSendDrinks() == false);
			}
			else
			{
				SceneRoot.DebugResetTimerButton.gameObject.SetActive(false);
			}
		}

		private void InitDrinksList()
		{
			// The list controller is created and initialised once; later calls only refresh its
			// data.
			if (listController == null)
			{
				listController = InjectionService.Inject<DrinkSelectorListController>(new DrinkSelectorListController());
				listController.Init(SceneRoot);
			}
			
			UpdateDrinkList();
		}

		/// <summary>
		/// Hides the close button and slides the panel out. After a half-second wait it calls Close
		/// and then runs SendRoundOfDrinksCommand. The drink cost is read when that command is
		/// created, which is after the wait.
		/// </summary>
		public void BuyDrinkRound(DrinkSlotState selectedDrink)
		{
			SceneRoot.CloseButton.gameObject.SetActive(false);
			ShortcutExtensions46.DOAnchorPosX(SceneRoot.MainPanel, 0, SlideDuration);

			Alsanor.Coroutines.Coroutines
				.ContinueWith(Alsanor.Coroutines.Coroutines
					.Yield(AwaitConstants.WaitHalfSecond),
					Close)
				.ContinueWith(() => InjectionService
					.Inject<SendRoundOfDrinksCommand>(new SendRoundOfDrinksCommand(selectedDrink.Config.Id, BarStateService.GetDrinkCost()))
					.Execute())
				.StartAndCatch();
		}

		private IEnumerator FadeIn()
		{
			SetDrinksAvailable(BarStateService.CanSendDrinks());
			HudController.Display(HudGroupType.DrinkSelector);
			SceneRoot.gameObject.SetActive(true);

			// The panel snaps to the hidden position first, so every slide-in starts from 0 and
			// ends at -800.
			SceneRoot.MainPanel.SetAnchorX(0);
			CafeController.FadeMainMenu(false);
			CafeController.ShowCloseButton(false);
			SceneRoot.CloseButton.gameObject.SetActive(true);

			ShortcutExtensions46.DOAnchorPosX(SceneRoot.MainPanel, SlideInPosition, SlideDuration);

			// A single frame yield; the tween keeps running on its own.
			yield return null;
		}

		private void Hide()
		{
			HudController.DisplayPrevious();
			listController.Deselect();
			SceneRoot.CloseButton.gameObject.SetActive(false);
			CafeController.ShowCloseButton(true);
			CafeController.FadeMainMenu(true);

			// The root is deactivated only when the slide-out tween finishes, but the close
			// callback below runs at once.
			ShortcutExtensions46.DOAnchorPosX(SceneRoot.MainPanel, 0, SlideDuration).OnComplete(() => SceneRoot.gameObject.SetActive(false));
			drinkSelectorCloseAction.SafeInvoke();

			// Also stops the per-second Update schedule.
			RemoveListener();
		}

		private void Close()
		{
			Hide();
		}

		private void EnableTapOutArea()
		{
			SceneRoot.TapOut.gameObject.SetActive(true);
		}

		private void DisableTapOutArea()
		{
			SceneRoot.TapOut.gameObject.SetActive(false);
		}

		private void OnTapOut(PointerEventData pointerEventData)
		{
			listController.Deselect();
		}

		/// <summary>
		/// Forces both a refill and an expiry, then rebuilds the texts and the send availability.
		/// </summary>
		private void DebugSkipDrinkPenalty()
		{
			BarStateService.ForceRefillDrinks();
			BarStateService.ForceExpireDrinks();
			InitTexts();
			SetDrinksAvailable(BarStateService.CanSendDrinks());
		}

		public void AddCloseCallback(System.Action onDrinkSelectorClose)
		{
			// Replaces any earlier callback; only one is held at a time.
			drinkSelectorCloseAction = onDrinkSelectorClose;
		}
	}
}
