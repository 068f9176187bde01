using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using strange.extensions.injector.api;

namespace Alsanor.Adv5.HiddenObject
{
	/// <summary>
	/// The interface of a hidden-object round: the names of the items still to find (a found
	/// item's name leaves the list), the bonus bar, the hint button, the drawer, the pause button
	/// and the mark of a tap that missed.
	/// </summary>
	public class HiddenObjectUIController : SceneController<HiddenObjectUIController, HiddenObjectUIRoot>
	{
		private static readonly int MissedTrigger = Animator.StringToHash("missed");

		private readonly Dictionary<SceneItem, ItemNameView> itemNames = new Dictionary<SceneItem, ItemNameView>();

		[Inject]
		public HiddenObjectSession Session { private get; set; }

		[Inject]
		public BonusBarViewController BonusBarViewController { private get; set; }

		[Inject]
		public HintButtonViewController HintButtonViewController { private get; set; }

		/// <summary>
		/// The drawer's controller is taken in Init: it converts positions through this controller,
		/// which is bound only once it is made.
		/// </summary>
		[Inject]
		public IInjectionBinder InjectionBinder { private get; set; }

		[Inject]
		public ConstantsConfigService ConstantsConfigService { private get; set; }

		public bool IsUIVisible { get; private set; }

		public override IEnumerator Init()
		{
			BonusBarViewController.Init(SceneRoot.BonusBar);
			HintButtonViewController.Init(SceneRoot.HintButton, SceneRoot.Hint, HintCooldown());
			InjectionBinder.GetInstance<DrawerViewController>().Init(SceneRoot.Drawer);
			SceneRoot.ItemNameViewPrefab.gameObject.SetActive(false);
			SceneRoot.MissedTouch.gameObject.SetActive(false);
			HideUI(false);
			return base.Init();
		}

		/// <summary>
		/// The round starts: the names of its items are listed and the interface shows.
		/// </summary>
		public void Start()
		{
			foreach (var view in itemNames.Values)
			{
				Object.Destroy(view.gameObject);
			}

			itemNames.Clear();
			foreach (var item in Session.AllItems)
			{
				var view = Instantiate(SceneRoot.ItemNameViewPrefab, SceneRoot.ItemNameContainer);
				view.name = item.name;
				view.NameText.text = LocalisationService.GetHOItemName(item.name);
				view.ClueBackground.gameObject.SetActive(item == Session.ClueItem);
				view.gameObject.SetActive(true);
				itemNames[item] = view;
			}

			DisplayUI(true);
		}

		/// <summary>
		/// A found item's name leaves the list and its score shows where the item was.
		/// </summary>
		public void CollectItem(SceneItem item, int score)
		{
			ItemNameView view;
			if (itemNames.TryGetValue(item, out view))
			{
				itemNames.Remove(item);
				Object.Destroy(view.gameObject);
			}

			var text = Instantiate(SceneRoot.CollectedItemTextPrototype, SceneRoot.CollectedItemTextContainer);
			text.gameObject.SetActive(true);
			var label = text.GetComponentInChildren<TMPro.TextMeshProUGUI>();
			if (label != null)
			{
				label.text = score.ToString();
			}

			Object.Destroy(text.gameObject, 1f);
		}

		public void ShowMissedTouchIcon(Vector2 screenPosition)
		{
			SceneRoot.MissedTouch.position = screenPosition;
			SceneRoot.MissedTouch.gameObject.SetActive(true);
			if (SceneRoot.MissedTouchAnimator != null)
			{
				SceneRoot.MissedTouchAnimator.SetTrigger(MissedTrigger);
			}
		}

		public void HideUI(bool animated)
		{
			IsUIVisible = false;
			SceneRoot.TopUI.gameObject.SetActive(false);
			SceneRoot.BottomUI.gameObject.SetActive(false);
		}

		public void DisplayUI(bool animated)
		{
			IsUIVisible = true;
			SceneRoot.TopUI.gameObject.SetActive(true);
			SceneRoot.BottomUI.gameObject.SetActive(true);
		}

		/// <summary>
		/// Waits for the found items' score texts to finish.
		/// </summary>
		public IEnumerator WaitForTextAnimationComplete()
		{
			while (SceneRoot.CollectedItemTextContainer.childCount > 0)
			{
				yield return null;
			}
		}

		private float HintCooldown()
		{
			var hint = ConstantsConfigService.HintConstantsConfig;
			return hint != null ? hint.HiddenObjectCooldown : 0f;
		}
	}
}
