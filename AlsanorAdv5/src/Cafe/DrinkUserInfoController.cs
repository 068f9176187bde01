/*
 * Looks up a drink's sender through CafeUserService and fills a DrinkUserInfoView with the
 * sender's avatar and name. Init starts the lookup as a coroutine with a cancellation token made
 * from the view. When the result arrives, the avatar is set only if a user was found, while the
 * name falls back to a localized unknown-sender text.
 */
using System.Collections;
using NLog;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.PlayerProfiles;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Cafe
{
	public class DrinkUserInfoController
	{
		[Inject] 
		public InjectionService InjectionService { private get; set; }
		
		[Inject] 
		public CafeUserService CafeUserService { private get; set; }
		
		[Inject]
		public LocalisationService LocalisationService { private get; set; }
		
		private readonly DrinkUserInfoView view;
		private readonly DrinkState drinkState;
		private readonly Log Log = Log.Logger<DrinkUserInfoController>();

		public DrinkUserInfoController(DrinkUserInfoView view, DrinkState drinkState)
		{
			this.view = view;
			this.drinkState = drinkState;
		}

		public void Init()
		{
			UpdateProfileInfos().StartAndCatch(GameObjectCancelation
				.CreateCancelationToken(view));
		}

		private IEnumerator UpdateProfileInfos()
		{
			return CafeUserService.GetCafeUser(drinkState.SenderId)
				.ContinueWith(
					sender =>
					{
						InitAvatar(sender);
						InitTexts(sender);
					});
		}

		private void InitAvatar(OptionalResult<CafeUser> sender)
		{
			// Without a sender the avatar is left untouched.
			if (sender.HasNothing)
			{
				return;
			}
			
			var playerProfileAvatarViewController = InjectionService.Inject<PlayerProfileAvatarViewController>(new PlayerProfileAvatarViewController());
			playerProfileAvatarViewController.Init(view.AvatarView, sender.Value);
		}

		private void InitTexts(OptionalResult<CafeUser> sender)
		{
			// The name is always written, so a failed lookup still replaces any old text.
			view.NameTxt.text = !sender.HasValue ? LocalisationService.GetText("cafe.drink.sender.unknown") : sender.Value.GetName();
		}
	}
}
