/*
 * Inbox page of the mailbox list: each bounce display reloads inbox messages into envelopes.
 * Resolving an envelope plays its resolve animation, closes the scroll gap, reloads and refocuses.
 */
namespace Alsanor.Adv5.Mailbox
{
	using Coroutines = Alsanor.Coroutines.Coroutines;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using DG.Tweening;
	using UnityEngine;
	using Alsanor.Adv5.Core;
	using Alsanor.Adv5.Services;
	using Alsanor.Coroutines;

	public class MailboxInboxController : MailboxListController
	{
		[Inject]
		public MailboxStateService MailboxStateService { private get; set; }

		public override IEnumerator DisplayWithBounce()
		{
			SetupEnvelopes(this.MailboxStateService.GetInboxMessages());
			return base.DisplayWithBounce();
		}

		protected override void DisplayCustomBackground()
		{
			this.view.MemoryBoxBackground.DOFade(0f, MailboxConstants.CustombackgroundTweenDuration)
				.OnComplete(() => this.view.MemoryBoxBackground.gameObject.SetActive(false));
		}

		/// <summary>
		/// With 5 envelopes and index 4 in view, the last is showing, so focus moves to 3; at index
		/// 2 focus stays 2. The resolve index is clamped to at least 0.
		/// </summary>
		public IEnumerator ResolveEnvelopeAndRefresh(MailboxMessage message, Vector3 targetPosition)
		{
			int lastIndex = this.animatedScrollController.GetCurrentIndex();
			bool isDisplayingLast = lastIndex >= (this.controllers.Count - 1);
			int nextVisibleIndex = isDisplayingLast ? lastIndex - 1 : lastIndex;
			return this.ResolveEnvelopeAndCloseGap(message, targetPosition, Mathf.Max(0, lastIndex), nextVisibleIndex);
		}

		/// <summary>
		/// Runs the steps in order as one coroutine; a message with no envelope gives an empty
		/// coroutine.
		/// </summary>
		private IEnumerator ResolveEnvelopeAndCloseGap(MailboxMessage message, Vector3 targetPosition, int resolveIndex, int focusIndex)
		{
			BaseEnvelopeController envelopeController = this.controllers.FirstOrDefault(controller =>  { return controller.Message == message ;});
			if(envelopeController != null)
			{
				return envelopeController.ResolveEnvelope(targetPosition)
					.ContinueWith(()=>this.animatedScrollController.CloseGapAtIndex(resolveIndex))
					.ContinueWith(()=>this.SetupEnvelopes(this.MailboxStateService.GetInboxMessages()))
					.ContinueWith(()=>this.animatedScrollController.FocusOnIndex(focusIndex));
			}

			return Coroutines.Empty();
		}
	}
}
