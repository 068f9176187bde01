/*
 * Shows one storage hint at a time on a panel, cross-fading the title, body, colours and icon
 * between fixed layouts that are built once from localised text. The injected services and the
 * view must be present when Init runs, since InitMessages reads both. ShowMessage keeps one
 * running DOTween sequence and the current type. Showing from hidden fades the panel in, hiding
 * fades it out and deactivates it, and switching between two messages fades only the texts and the
 * icon.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    public class StorageMessagePanelController
    {
        /// <summary>
        /// Animator bool that selects the positive or negative icon, plus the two state names used
        /// to jump there without blending.
        /// </summary>
        private static readonly int isPositiveParameter = Animator.StringToHash("isPositive");
        private static readonly string positiveState = "positive";
        private static readonly string negativeState = "negative";
        
        [Inject] public LocalisationService LocalisationService { private get; set; }
        
        [Inject] public ConstantsConfigService ConstantsConfigService { private get; set; }

        /// <summary>
        /// None means the panel is hidden.
        /// </summary>
        public enum StorageMessageType
        {
            None,
            Empty,
            Drop,
            Building,
            Construction,
            Unlock,
        }
        
        public struct StorageMessageLayout
        {
            public string Title;
            public string Body;
            public Color TitleColor;
            public Color BodyColor;
            public bool IsIconPositive;
            public bool IsIconVisible;
        }
        
        private StorageMessagePanelView view;
        private Dictionary<StorageMessageType, StorageMessageLayout> messageLayouts;
        private Sequence messageAnimationSequence;
        /// <summary>
        /// Updated as soon as ShowMessage starts, not when its animation ends.
        /// </summary>
        private StorageMessageType currentMessageType;
        
        public void Init(StorageMessagePanelView view)
        {
            this.view = view;

            InitMessages();
            Reset();
        }

        public void Reset()
        {
            currentMessageType = StorageMessageType.None;
            // Alpha is zero, so the next ShowMessage fades in from transparent.
            view.CanvasGroup.alpha = 0f;
            view.gameObject.SetActive(false);
        }

        public void ShowMessage(StorageMessageType nextMessageType, float transitionDuration)
        {
            // Repeating the current type does nothing, so a running transition is not restarted.
            if (nextMessageType == currentMessageType)
            {
                return;
            }
            
            // The panel is activated even when moving to None, so the fade-out runs on an active
            // object.
            view.gameObject.SetActive(true);
            
            // The previous sequence is ended before it is replaced, so two transitions don't drive
            // the same alphas.
            messageAnimationSequence.SafeKill(false);
            messageAnimationSequence = DOTween.Sequence();
            
            if (currentMessageType == StorageMessageType.None)
            {
                // This transition is not joined to the sequence; it is ended at once with
                // SafeKill(true), and only the panel fade animates when showing from hidden.
                TransitionTo(messageLayouts[nextMessageType], transitionDuration).SafeKill(true);
                messageAnimationSequence.Join(FadePanel(true, transitionDuration));
            }
            else if (nextMessageType == StorageMessageType.None)
            {
                // Deactivated only once the fade-out completes.
                messageAnimationSequence.Join(FadePanel(false, transitionDuration).OnComplete(() =>
                {
                    view.gameObject.SetActive(false);
                }));
            }
            else
            {
                // The panel stays visible and only the text and icon change.
                messageAnimationSequence.Join(TransitionTo(messageLayouts[nextMessageType], transitionDuration));
            }

            messageAnimationSequence.Play();
            
            currentMessageType = nextMessageType;
        }

        public void Kill()
        {
            messageAnimationSequence.SafeKill(true);
        }

        private void InitMessages()
        {
            messageLayouts = new Dictionary<StorageMessageType, StorageMessageLayout>();
            // None gets an empty default layout; ShowMessage never looks it up, because hiding
            // takes its own branch.
            messageLayouts.Add(StorageMessageType.None, new StorageMessageLayout());
            messageLayouts.Add(StorageMessageType.Empty, new StorageMessageLayout()
            {
                Title = LocalisationService.GetText("storage.message.empty.title"),
                Body = LocalisationService.GetText("storage.message.empty.subtitle"),
                TitleColor = view.NeutralColor,
                BodyColor = view.NeutralColor,
                IsIconPositive = true,
                IsIconVisible = true,
            });
            messageLayouts.Add(StorageMessageType.Drop, new StorageMessageLayout()
            {
                Title = string.Empty,
                Body = LocalisationService.GetText("storage.message.drop"),
                TitleColor = view.NeutralColor,
                BodyColor = view.NeutralColor,
                IsIconPositive = true,
                IsIconVisible = true,
            });
            // Building and Construction are warnings, with the warning colour and the negative
            // icon.
            messageLayouts.Add(StorageMessageType.Building, new StorageMessageLayout()
            {
                Title = string.Empty,
                Body = LocalisationService.GetText("storage.message.buildings_not_storable"),
                TitleColor = view.WarningColor,
                BodyColor = view.WarningColor,
                IsIconPositive = false,
                IsIconVisible = true,
            });
            messageLayouts.Add(StorageMessageType.Construction, new StorageMessageLayout()
            {
                Title = string.Empty,
                Body = LocalisationService.GetText("storage.message.construction_not_storable"),
                TitleColor = view.WarningColor,
                BodyColor = view.WarningColor,
                IsIconPositive = false,
                IsIconVisible = true,
            });
            // Title only, with no icon; chapter_number comes from the storage constants config.
            messageLayouts.Add(StorageMessageType.Unlock, new StorageMessageLayout()
            {
                Title = LocalisationService.GetText("storage.message.locked", 
                    "chapter_number", ConstantsConfigService.StorageConstantsConfig.UnlockChapter),
                Body = string.Empty,
                TitleColor = view.NeutralColor,
                BodyColor = view.NeutralColor,
                IsIconPositive = true,
                IsIconVisible = false,
            });
        }

        private Sequence TransitionTo(StorageMessageLayout message, float duration)
        {
            var sequence = DOTween.Sequence();
            sequence.Join(TransitionText(view.TitleText, message.Title, message.TitleColor, duration));
            sequence.Join(TransitionText(view.BodyText, message.Body, message.BodyColor, duration));
            // The icon change animates only when the transition has time and the icon is visible;
            // otherwise the animator jumps straight to the state.
            var animate = duration > 0f && view.Icon.alpha > 0f;
            SetIcon(message.IsIconPositive, animate);
            sequence.Join(FadeIcon(message.IsIconVisible, duration));
            return sequence;
        }

        private Tween TransitionText(TextMeshProUGUI label, string text, Color color, float duration)
        {
            // Each half takes duration / 2: fade to transparent, swap the text at the midpoint,
            // then fade to the target colour, including its alpha. Example: 0.4 gives 0.2 out and
            // 0.2 in.
            return DOTween.Sequence()
                .Append(label.DOColor(label.color.GetColorWithAlpha(0f), duration / 2f).OnComplete(() =>
                {
                    label.SetText(text);
                }))
                .Append(label.DOColor(color, duration / 2f));
        }

        private void SetIcon(bool positive, bool animate)
        {
            view.Animator.SetBool(isPositiveParameter, positive);
            if (!animate)
            {
                view.Animator.SetAnimationState(positive ? positiveState : negativeState, 0);
            }
        }

        private Tweener FadePanel(bool status, float duration)
        {
            return view.CanvasGroup.DOFade(status ? 1f : 0f, duration);
        }
        
        private Tweener FadeIcon(bool status, float duration)
        {
            return view.Icon.DOFade(status ? 1f : 0f, duration);
        }
    }
}
