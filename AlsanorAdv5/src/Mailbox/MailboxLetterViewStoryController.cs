/*
 * Shows story messages on the story letter root. SetMessage fills the texts and downloads the
 * character and scene photos. Display triggers the entry animation and, for unread messages, adds
 * spinning rays and particles. Hide fades these out and plays one of two exit animations.
 * openedFirstTime is captured in SetMessage, so Hide picks its exit from the unread state the
 * message had when shown. ResetEffects kills the tweens and returns the letter to its rest
 * position, both in Init and after each hide.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Mailbox
{
    public class MailboxLetterViewStoryController : IMailboxLetter, IDisposable
    {
        private MailboxLetterViewStory view;

        private MailboxStoryMessage storyMessage;

        private Sequence effectSequence;
        
        private static readonly int DisplayTrigger = Animator.StringToHash("display");
        private static readonly int HideTrigger = Animator.StringToHash("hide");
        private static readonly int ToMemoryboxTrigger = Animator.StringToHash("to_memorybox");

        
        //whether it is the first time the player opens the letter from the mailbox
        private bool openedFirstTime;

        [Inject]
        public MailboxDownloader MailboxDownloader { private get; set; }

        public void Init(MailboxLetterView view)
        {
            this.view = view.storyLetter;
            ResetEffects();
            // Here view is the parameter, so this deactivates the shared letter root, not the
            // story letter.
            view.gameObject.SetActive(false);
        }

        public void SetMessage(MailboxMessage message)
        {
            // The as cast gives null for non-story messages, and the next line then throws.
            storyMessage = message as MailboxStoryMessage;
            
            openedFirstTime = storyMessage.IsUnread;

            view.MessageText.text = storyMessage.LetterMessageText;
            view.SenderText.text = storyMessage.LetterSenderText;
            MailboxDownloader.SwapImage(view.CharacterPhoto, storyMessage.GetCharacterAsset().AssetName);
            MailboxDownloader.SwapImage(view.ScenePhoto, storyMessage.GetSceneThumbnailAsset().AssetName);
        }

        private void ResetEffects()
        {
            view.StoryRays.transform.DOKill();
            view.StoryRays2.transform.DOKill();
            effectSequence.SafeKill();
            view.FirstTimeParticles.gameObject.SetActive(false);
            view.StoryRays.gameObject.SetActive(false);
            view.StoryRays2.gameObject.SetActive(false);
            view.transform.localPosition = Vector3.zero;
        }

        public void Display()
        {
            view.gameObject.SetActive(true);
            view.Animator.SetTrigger(DisplayTrigger);
            if (storyMessage.IsUnread)
            {
                view.StoryRays.gameObject.SetActive(true);
                view.StoryRays2.gameObject.SetActive(true);
                // The first rays spin a full turn in 30 s and the second spin the other way in 25
                // s; both loop forever until ResetEffects kills them.
                view.StoryRays.transform.DOLocalRotate(new Vector3(0, 0, 360), 30f, RotateMode.FastBeyond360)
                    .SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental);
                view.StoryRays2.transform.DOLocalRotate(new Vector3(0, 0, -360), 25f, RotateMode.FastBeyond360)
                    .SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental);
                view.FirstTimeParticles.gameObject.SetActive(true);
                // Joined tweens run together: both rays fade in over 0.4 s, the first to full
                // opacity and the second to 0.4.
                effectSequence = DOTween.Sequence();
                effectSequence.Join(view.StoryRays.DOFade(1, 0.4f));
                effectSequence.Join(view.StoryRays2.DOFade(0.4f, 0.4f));
            }
        }

        public bool CanDisplay(MailboxMessageConfig config)
        {
            return config.Type == MailboxMessageType.Story;
        }

        public System.Collections.IEnumerator Hide()
        {
            // The rays are only active after an unread display, so the fade runs only in that
            // case.
            if (view.StoryRays.gameObject.activeSelf)
            {
                view.StoryRays.DOFade(0, 0.5f);
                view.StoryRays2.DOFade(0, 0.5f);
            }
           
            if (view.FirstTimeParticles.isEmitting)
            {
                // StopEmitting lets live particles finish instead of clearing them.
                view.FirstTimeParticles.Stop(true, ParticleSystemStopBehavior.StopEmitting);
            }
            
            view.Animator.SetTrigger(openedFirstTime ? ToMemoryboxTrigger : HideTrigger);

            // The memory-box exit gets half a second and the plain hide a quarter, before the
            // effects reset and the root deactivates.
            var wait = openedFirstTime ? AwaitConstants.WaitHalfSecond : AwaitConstants.WaitQuaterSecond;
            return Coroutines.Coroutines.Yield(wait)
                .ContinueWith(() => { ResetEffects(); })
                .ContinueWith(() => { view.gameObject.SetActive(false); })
                .StartAndCatch();
        }

        public void Dispose()
        {
            effectSequence.SafeKill();
        }
    }
}
