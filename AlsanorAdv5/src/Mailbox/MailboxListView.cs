/*
 * Scene references the mailbox list controllers read: envelope prefabs per message type, the
 * scroll view, touch input, the memory box background and blur settings.
 */
namespace Alsanor.Adv5.Mailbox
{
	using UnityEngine;
	using UnityEngine.EventSystems;
	using Alsanor.Adv5.Core;
	using Alsanor.Adv5.Services;

	public class MailboxListView : MonoBehaviour
	{
		public Canvas PopupRootCanvas;
		public MailboxEnvelopeView StoryEnvelopePrefab;
		public MailboxEnvelopeView CampaignEnvelopePrefab;
		public MailboxEnvelopeView NotificationEnvelopePrefab;
		public AnimatedScrollBehaviourView AnimatedScrollBehaviour;
		public TouchInteractionReceiver TouchInteractionReceiver;
		public CanvasGroup MemoryBoxBackground;
		public BlurCameraSnapshotSettings BlurSettings;
	}
}
