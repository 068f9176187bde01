using System;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.PlayerProfiles;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Island
{
	/// <summary>
	/// The menu of a shrub a friend gave: the friend's avatar and name, the clear button
	/// (ClearShrubCommand: the shrub goes to the storage's inbox), the visit button to the
	/// friend's island and the close button.
	/// </summary>
	public class ContextMenuClearShrubsViewController : IContextMenuStateController, IDisposable
	{
		private readonly ContextMenuClearShrubsView View;
		private IsoItemState IsoItem;
		private bool isBackButtonActive;

		public ContextMenuClearShrubsViewController(ContextMenuClearShrubsView view)
		{
			View = view;
		}

		[Inject]
		public InjectionService InjectionService { protected get; set; }

		[Inject]
		public LocalisationService LocalisationService { protected get; set; }

		[Inject]
		public SocialFriendsService SocialFriendsService { protected get; set; }

		public void Display(IsoItemState isoItem)
		{
			IsoItem = isoItem;
			View.gameObject.SetActive(true);

			InitSender();
			View.TitleText.text = LocalisationService.ToUpper(LocalisationService.GetIsoItemName(IsoItem.Id));
			View.BodyText.text = LocalisationService.GetText("iso.context.shrub_clear_body",
				"name", SocialFriendsService.GetFriendName(IsoItem.SenderId));
			AddListeners();
		}

		public void Hide()
		{
			View.gameObject.SetActive(false);
			Dispose();
		}

		public void Update()
		{
		}

		public void OnBackButton()
		{
			if (isBackButtonActive)
			{
				Close();
			}
		}

		public void Dispose()
		{
			RemoveListeners();
		}

		/// <summary>
		/// The friend who gave the shrub, when the player has that friend: the avatar, and the
		/// visit to the friend's island.
		/// </summary>
		private void InitSender()
		{
			var sender = SocialFriendsService.GetUserBySbsUserId(IsoItem.SenderId);
			if (View.PlayerAvatarContainer != null)
			{
				View.PlayerAvatarContainer.SetActive(sender != null);
			}

			if (sender != null && View.PlayerAvatar != null)
			{
				InjectionService.Inject(new PlayerProfileAvatarViewController()).Init(View.PlayerAvatar, sender);
			}

			View.VisitButton.gameObject.SetActive(sender != null);
		}

		private void AddListeners()
		{
			View.ClearButton.onClick.AddListener(OnClear);
			View.CloseButton.onClick.AddListener(Close);
			View.VisitButton.onClick.AddListener(OnVisit);
			isBackButtonActive = true;
		}

		private void RemoveListeners()
		{
			View.ClearButton.onClick.RemoveListener(OnClear);
			View.CloseButton.onClick.RemoveListener(Close);
			View.VisitButton.onClick.RemoveListener(OnVisit);
			isBackButtonActive = false;
		}

		private void OnClear()
		{
			RemoveListeners();
			InjectionService.Inject(new ClearShrubCommand(IsoItem)).Execute();
		}

		private void OnVisit()
		{
			RemoveListeners();
			var senderId = IsoItem.SenderId;
			InjectionService.Inject(new DeselectionCommand()).Execute();
			InjectionService.Inject(new LoadFriendIslandCommand(senderId, TrackingValues.VisitFriends.ClearShrub)).Execute().StartAndCatch();
		}

		private void Close()
		{
			RemoveListeners();
			InjectionService.Inject(new DeselectionCommand()).Execute();
		}
	}
}
