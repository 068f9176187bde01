/*
 * Shared controller for a mailbox envelope list: it builds envelope controllers from messages,
 * hands them to the scroll controller, keeps scale and sorting order applied, and opens the letter
 * tapped in the focused slot. Init must run first, then SetupEnvelopes fills the list, as both
 * subclasses do in DisplayWithBounce. Hide saves the scroll index and Display returns to it. The
 * pointer-up listener is attached only between Display and Hide or Dispose.
 */
namespace Alsanor.Adv5.Mailbox
{
	using Coroutines = Alsanor.Coroutines.Coroutines;
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;
	using UnityEngine.EventSystems;
	using UnityEngine.Rendering;
	using Alsanor.Adv5.Core;
	using Alsanor.Adv5.Services;
	using Alsanor.Coroutines;

	public class MailboxListController : IDisposable, IMailboxSubController
	{
		[Inject]
		public UICameraService UICameraService { private get; set; }

		[Inject]
		public InjectionService InjectionService { private get; set; }

		[Inject]
		public BlurController BlurController { private get; set; }

		protected MailboxListView view;
		protected readonly AnimatedScrollController animatedScrollController = new AnimatedScrollController();
		protected List<BaseEnvelopeController> controllers = new List<BaseEnvelopeController>();
		/// <summary>
		/// Last scale given, reapplied to freshly built envelopes in SetupEnvelopes.
		/// </summary>
		private Vector3 currentScale;
		private int lastScrollIndex;
		private Future<object> openLetterFuture;
		/// <summary>
		/// Makes the first display start far from its slot (offset 5) so the list animates in.
		/// </summary>
		private bool isOpeningForFirstTime;

		public virtual void Init(MailboxListView listView)
		{
			this.view = listView;
			this.animatedScrollController.Init(this.view.AnimatedScrollBehaviour, this.UICameraService.UICamera);
			this.isOpeningForFirstTime = true;
		}

		public void Dispose()
		{
			this.RemoveListeners();
			this.controllers.ForEach(controller => controller.SafeDispose());
			this.controllers.Clear();
			this.animatedScrollController.SafeDispose();
			this.openLetterFuture.SafeDispose();
		}

		public void Update()
		{
			if(this.animatedScrollController != null)
			{
				this.animatedScrollController.Update();
			}
		}

		public void UpdateScale(Vector3 scale)
		{
			this.currentScale = scale;
			this.animatedScrollController?.UpdateScale(scale);
			this.controllers?.ForEach(controller => controller.UpdateSize(scale));
		}

		public IEnumerator Hide()
		{
			this.RemoveListeners();
			this.view.gameObject.SetActive(false);
			this.animatedScrollController.Hide();
			this.lastScrollIndex = this.animatedScrollController.GetCurrentIndex();
			return Coroutines.Empty();
		}

		public IEnumerator Display()
		{
			return this.DisplayWithOffset();
		}

		public virtual IEnumerator DisplayWithBounce()
		{
			return this.DisplayWithOffset(0.07f);
		}

		/// <summary>
		/// Focuses at the saved index shifted by offset, shows the view, then animates back to the
		/// saved index; DisplayWithBounce starts 0.07 off. The first call replaces any offset with
		/// 5.
		/// </summary>
		private IEnumerator DisplayWithOffset(float offset = 0f)
		{
			this.BlurBackground();
			this.DisplayCustomBackground();
			this.AddListeners();

			if (this.isOpeningForFirstTime)
			{
				this.isOpeningForFirstTime = false;
				offset = 5f;
			}

			this.animatedScrollController.FocusOnIndex(this.lastScrollIndex, offset);
			this.view.gameObject.SetActive(true);
			this.animatedScrollController.AnimateToIndex(this.lastScrollIndex);
			this.animatedScrollController.Display();
			return Coroutines.Empty();
		}

		public void SwapSprites()
		{
			this.controllers?.ForEach(controller => controller.SwapSprites());
		}

		public void HideAllBut(MailboxMessage message)
		{
			this.controllers?.ForEach(controller => controller.SetVisible(controller.Message == message));
		}

		public void ShowAll()
		{
			this.controllers?.ForEach(controller => controller.SetVisible(true));
		}

		/// <summary>
		/// Other envelopes, the mailbox UI and the memory box background are hidden only around the
		/// Blur call and restored right after, so only the selected envelope is visible while Blur
		/// runs.
		/// </summary>
		public void BlurSelectedEnvelope(MailboxMessage message)
		{
			this.HideAllBut(message);

			this.InjectionService.Inject(new SetMailboxUIVisibleCommand(false)).Execute();

			float oldAlpha = this.view.MemoryBoxBackground.alpha;
			this.view.MemoryBoxBackground.alpha = 0f;

			this.BlurController.Blur(BlurCamera.All, typeof(MailboxController), this.view.BlurSettings);

			this.view.MemoryBoxBackground.alpha = oldAlpha;

			this.InjectionService.Inject(new SetMailboxUIVisibleCommand(true)).Execute();
			
			this.ShowAll();
		}

		/// <summary>
		/// Replaces the controller list wholesale; scale and sorting are reapplied because the
		/// envelopes are new objects.
		/// </summary>
		protected void SetupEnvelopes(List<MailboxMessage> messages)
		{
			this.controllers = this.CreateControllers(messages);
			this.animatedScrollController.Setup(this.controllers.Cast<IScrollableController>().ToList(), this.GetControllerToViewMapping());
			this.UpdateScale(this.currentScale);
			this.ApplySortingOrderToItems();
		}

		protected virtual void DisplayCustomBackground()
		{
		}

		private void BlurBackground()
		{
			this.BlurController.Blur(BlurCamera.Isometry, typeof(MailboxController), this.view.BlurSettings);
		}

		private List<BaseEnvelopeController> CreateControllers(IEnumerable<MailboxMessage> messages)
		{
			return messages.Select(this.CreateController).ToList();
		}

		/// <summary>
		/// Message types not listed return null. Admin messages use the campaign prefab in the
		/// mapping below.
		/// </summary>
		private BaseEnvelopeController CreateController(MailboxMessage message)
		{
			BaseEnvelopeController controller = null;
			switch(message.Config.Type)
			{
			case MailboxMessageType.Story:
				controller = this.InjectionService.Inject(new StoryEnvelopeController(message));
				break;
			case MailboxMessageType.Campaign:
				controller = this.InjectionService.Inject(new CampaignEnvelopeController(message));
				break;
			case MailboxMessageType.AdminTool:
				controller = this.InjectionService.Inject(new AdminEnvelopeController(message));
				break;
			case MailboxMessageType.Notification:
				controller = this.InjectionService.Inject(new NotificationEnvelopeController(message));
				break;
			default:
				break;
			}

			return controller;
		}

		private Dictionary<Type, MonoBehaviour> GetControllerToViewMapping()
		{
			Dictionary<Type, MonoBehaviour> map = new Dictionary<Type, MonoBehaviour>();
			map.Add(typeof(StoryEnvelopeController), this.view.StoryEnvelopePrefab);
			map.Add(typeof(CampaignEnvelopeController), this.view.CampaignEnvelopePrefab);
			map.Add(typeof(AdminEnvelopeController), this.view.CampaignEnvelopePrefab);
			map.Add(typeof(NotificationEnvelopeController), this.view.NotificationEnvelopePrefab);
			return map;
		}

		/// <summary>
		/// Earlier groups draw on top: with 3 groups and a canvas order of 10 they get 13, 12, 11.
		/// </summary>
		private void ApplySortingOrderToItems()
		{
			SortingGroup[] sortingGroups = this.view.GetComponentsInChildren<SortingGroup>();
			sortingGroups.ForEachWithIndex((sortingGroup, index) =>
			{
				sortingGroup.sortingOrder = sortingGroups.Length + this.view.PopupRootCanvas.sortingOrder - index;
			});
		}

		private void AddListeners()
		{
			this.view.TouchInteractionReceiver.OnPointerUpAction.AddListener(OnPointerUpAction);
		}

		private void RemoveListeners()
		{
			this.view.TouchInteractionReceiver.OnPointerUpAction.RemoveListener(OnPointerUpAction);
		}

		/// <summary>
		/// Ignored while the scroll controller reports scrolling, so releasing a drag does not also
		/// open a letter.
		/// </summary>
		private void OnPointerUpAction(PointerEventData pointerEventData)
		{
			if (this.animatedScrollController.IsScrolling())
			{
				return;
			}
			this.AttemptToClickOnEnvelope(pointerEventData);
		}

		/// <summary>
		/// Takes the nearest collider under the pointer from the UI camera; with no hits, the
		/// default hit has no collider. Only the envelope in the focused slot reacts, with the
		/// index capped at the last envelope. After OnClick, OpenLetterCommand runs a tenth of a
		/// second later, and Dispose disposes that pending future.
		/// </summary>
		private void AttemptToClickOnEnvelope(PointerEventData pointerEventData)
		{
			Vector3 screenPoint = new Vector3(pointerEventData.position.x, pointerEventData.position.y, 0f);
			Ray cameraRay = this.UICameraService.UICamera.ScreenPointToRay(screenPoint);

			var hits = Physics.RaycastAll(cameraRay);
			Collider collider = hits.OrderBy(hit => hit.distance).FirstOrDefault().collider;

			if (collider == null)
			{
				return;
			}

			MailboxEnvelopeView envelopeView = collider.GetComponent<MailboxEnvelopeView>();
			BaseEnvelopeController envelopeController = this.controllers.FirstOrDefault(controller => controller.IsBoundTo(envelopeView));

			int focusedIndex = Mathf.Min(this.controllers.Count - 1, this.animatedScrollController.GetCurrentIndex());

			if(envelopeController == null || envelopeController != this.controllers[focusedIndex])
			{
				return;
			}

			envelopeController.OnClick();
			this.openLetterFuture = Coroutines.ContinueWith(Coroutines.Yield(AwaitConstants.WaitTenthSecond), () => this.InjectionService.Inject(new OpenLetterCommand(envelopeController)).Execute()).StartAndCatch();
		}
	}
}
