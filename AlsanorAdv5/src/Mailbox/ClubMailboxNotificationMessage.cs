/*
 * A club notification whose letter text has its [[club_name]] and [[sender_name]] placeholders
 * filled from properties. Confirming closes the mailbox and then opens the club profile.
 */
using System.Collections;
using Alsanor.Adv5.Clubs;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Mailbox
{
	public class ClubMailboxNotificationMessage : MailboxNotificationMessage
	{
		public string ClubName
		{
			get;
			set;
		}

		public string SenderName
		{
			get;
			set;
		}

		public string ClubId
		{
			get;
			set;
		}

		protected override void ReplaceLetterMessageText()
		{
			base.ReplaceLetterMessageText();
			LetterMessageText = LetterMessageText.Replace("[[club_name]]", ClubName);
			LetterMessageText = LetterMessageText.Replace("[[sender_name]]", SenderName);
		}

		public override IEnumerator OnConfirmCallback(UnityEngine.Vector3 confirmButtonPos)
		{
			// ContinueWith makes the profile command run only after the close command's coroutine
			// finishes.
			return InjectionService.Inject(new AttemptCloseMailboxCommand(true))
				.Execute().ContinueWith(() => InjectionService.Inject(new OpenClubProfileCommand(ClubId)).Execute());
		}
	}
}
