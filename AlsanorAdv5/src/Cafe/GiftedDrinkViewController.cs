/*
 * Controller for a drink the player sent. Serving it runs the own-drink reward command at the
 * drink's reward origin. Incoming hearts set the sending user on the heart panel and play a tip
 * animation while the drink is served. Tip animations queue: one starts at once when none is
 * running, otherwise it is chained after the current sequence. Expiry cancels that sequence and
 * resets animator triggers before the base out animation.
 */
using System.Collections;
using NLog;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Cafe
{
	public class GiftedDrinkViewController : DrinkViewController
	{
		[Inject]
		public SocialFriendsService SocialFriendsService { private get; set; }

		private readonly Log Log = Log.Logger<GiftedDrinkViewController>();
		private readonly int TipAnimationTrigger = Animator.StringToHash("tip");
		
		private GiftedDrinkView view { get { return cmv as GiftedDrinkView; } }

		private ReceiveHeartController receiveHeartController;
		private Future<object> heartAnimationSequence;

		public override void Init(DrinkView view, DrinkState drinkState)
		{
			base.Init(view, drinkState);
			InitReceiveHeartController();
		}

		private void InitReceiveHeartController()
		{
			receiveHeartController = InjectionService.Inject<ReceiveHeartController>(new ReceiveHeartController(view.HeartInfoView));
		}
		
		public void PlayHeartReceivedAnimation(string userId)
		{
			var user = SocialFriendsService.GetUserBySbsUserId(userId);
			
			// Hearts sent by the current user are ignored, after the lookup.
			if (SocialFriendsService.GetMeUser().GetSbsUserId() == userId)
			return;
			
			// A user that is not found is only logged and still passed on as null.
			if(user == null)
				Log.Debug("No user Found with id: {0}" , userId );
			
			receiveHeartController.SetUser(user);
			
			
			
			if (heartAnimationSequence == null || heartAnimationSequence.IsCompleted)
			{
				heartAnimationSequence = PlayTipingAnimation().StartAndCatch();
			}
			else
			{
				// The chain replaces the stored sequence, so a third heart waits behind the second
				// one as well.
				heartAnimationSequence = Coroutines.Coroutines.ContinueWith(
					Coroutines.Coroutines.Yield(heartAnimationSequence),
					() => PlayTipingAnimation()).StartAndCatch();
			}
		}

		private IEnumerator PlayTipingAnimation () {
			// Only drinks served during this session play the tip; rebuilt drinks in the ShownOnce
			// state return an empty coroutine.
			if (drinkViewState == DrinkViewState.Served)
			{
				view.Animator.SetTrigger(TipAnimationTrigger);
				// The two-second wait holds the next queued tip back until this one has played.
				return Coroutines.Coroutines.Yield<WaitForSeconds>(AwaitConstants.WaitTwoSeconds);
			}

			return Coroutines.Coroutines.Empty();
		}

		public override void Serve()
		{
			base.Serve();
			Vector3 position = view.DooberOrigin.position;
			InjectionService.Inject<RewardOwnDrinkCommand>(new RewardOwnDrinkCommand(position)).Execute();
		}

		protected override void ShowDrinkOutAnimation(int animationTrigger)
		{
			// Queued tips are cancelled and leftover triggers cleared, so a pending tip cannot
			// override the expire or chug animation.
			heartAnimationSequence.SafeDispose();
			view.Animator.ResetAllTriggers();
			base.ShowDrinkOutAnimation(animationTrigger);
		}

		protected override void AddListeners()
		{
		}
	}
}
