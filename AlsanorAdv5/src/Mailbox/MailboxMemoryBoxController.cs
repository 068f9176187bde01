/*
 * Memory box page of the mailbox list: it shows memory box messages and fades its background in,
 * starting from hidden.
 */
namespace Alsanor.Adv5.Mailbox
{
	using System.Collections;
	using System.Collections.Generic;
	using DG.Tweening;
	using UnityEngine;
	using Alsanor.Adv5.Core;
	using Alsanor.Adv5.Services;
	using Alsanor.Coroutines;

	public class MailboxMemoryBoxController : MailboxListController
	{
		[Inject]
		public MailboxStateService MailboxStateService { private get; set; }

		public override void Init(MailboxListView listView)
		{
			base.Init(listView);

			this.view.MemoryBoxBackground.alpha = 0f;
			this.view.MemoryBoxBackground.gameObject.SetActive(true);
		}

		public override IEnumerator DisplayWithBounce()
		{
			SetupEnvelopes(this.MailboxStateService.GetMemoryBoxMessages());

			return base.DisplayWithBounce();
		}

		/// <summary>
		/// Fades in only from fully transparent, so repeated displays don't restart the fade.
		/// </summary>
		protected override void DisplayCustomBackground()
		{
			if (this.view.MemoryBoxBackground.alpha == 0f)
			{
				this.view.MemoryBoxBackground.gameObject.SetActive(true);

				this.view.MemoryBoxBackground.alpha = 0f;
				this.view.MemoryBoxBackground.DOFade(1f, MailboxConstants.CustombackgroundTweenDuration);
			}
		}
	}
}
