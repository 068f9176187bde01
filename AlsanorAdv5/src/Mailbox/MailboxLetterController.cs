/*
 * Coordinates the open-letter screen. Init builds one sub-controller per letter style against the
 * shared MailboxLetterView. SetMessage picks the first sub-controller whose CanDisplay accepts the
 * message config and tracks the open. Display and Hide then forward to that chosen controller
 * while toggling scroll input. Init must run before SetMessage, and SetMessage before Display or
 * Hide, because each relies on state set by the previous call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Mailbox
{
    public class MailboxLetterController : IMailboxSubController, IDisposable
    {
        private MailboxLetterView view;

        private IMailboxLetter currentLetter;

        private MailboxMessage mailboxMessage;
        
        private readonly List<IMailboxLetter> letterControllers = new List<IMailboxLetter>();
        
        [Inject]
        public InjectionService InjectionService { private get; set; }

        [Inject]
        public ITrackingService TrackingService { protected get; set; }

        [Inject]
        public MailboxStateService MailboxStateService { private get; set; }

        public void Init(MailboxLetterView sceneRootMailboxLetter)
        {
            view = sceneRootMailboxLetter;
            SetElasticTouchActive(false);
            letterControllers.Clear();
            // Order matters: SetMessage takes the first controller whose CanDisplay matches, so
            // any overlap between them goes to the earlier entry.
            letterControllers.Add(InjectionService.Inject(new MailboxLetterViewStoryController()));
            letterControllers.Add(InjectionService.Inject(new MailboxLetterViewGenericAttachmentController()));
            letterControllers.Add(InjectionService.Inject(new MailboxLetterViewCampaignController()));
            letterControllers.Add(InjectionService.Inject(new MailboxLetterViewGenericCustomImageController()));
            letterControllers.ForEach(c => c.Init(view));
        }

        public void Dispose()
        {
            // Disposes each sub-controller, then hides the three letter roots directly.
            letterControllers.ForEach(c => c.SafeDispose());
            view.storyLetter.gameObject.SetActive(false);
            view.attachmentLetter.gameObject.SetActive(false);
            view.campaignLetter.gameObject.SetActive(false);
        }

        public void SetMessage(MailboxMessage message)
        {
            mailboxMessage = message;
            currentLetter = letterControllers.FirstOrDefault(c => c.CanDisplay(message.Config));
            // Message types that no controller accepts fail here, before any view is touched or
            // tracking is sent.
            if (currentLetter == null)
                throw new NullReferenceException("No letter view is handling message with id: " + message.Id);

            currentLetter.SetMessage(message);
            TrackMessageOpen(message);
        }

        public IEnumerator Display()
        {
            // The scroll content returns to its origin each time, since one content object is
            // reused for every letter.
            view.elasticScrollContent.transform.localPosition = UnityEngine.Vector3.zero;
            currentLetter.Display();
            SetElasticTouchActive(true);
            return Coroutines.Coroutines.Empty();
        }

        public IEnumerator Hide()
        {
            // Clears the stored message before hiding, so GetMessage returns null while the hide
            // animation runs.
            mailboxMessage = null;
            SetElasticTouchActive(false);
            return currentLetter.Hide();
        }

        public void SetElasticTouchActive(bool value)
        {
            view.elasticTouchReceiver.SetActive(value);
            view.scrollView.enabled = value;
        }
        
        public void SwapSprites()
        {
        }

        public MailboxMessage GetMessage()
        {
            return mailboxMessage;
        }

        private void TrackMessageOpen(MailboxMessage message)
        {
            var customParameters = message.DefaultTrackingParameters();
            customParameters.SafeAdd("user_action", "msg_open");
            // new_msgs is the count of inbox messages reported by MailboxStateService at the
            // moment of opening.
            customParameters.SafeAdd("new_msgs", MailboxStateService.GetInboxMessages().Count);
            customParameters.SafeAdd("msg_type", message.Config.Type.ToString().ToLower());
            customParameters.SafeAdd("id", message.Id);
            TrackingService.Track("mailbox", customParameters);
        }
    }
}
