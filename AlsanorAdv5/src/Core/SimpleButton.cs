/*
 * A Unity UI button that re-applies its look on every selection-state change. It first restores
 * the active look, then reapplies the disabled look (a sprite override or two swapped child
 * objects, depending on the mode), and records a target scale for the new state. Update checks
 * that target and starts one DOTween scale tween at a time toward it, so a pressed button shrinks
 * to DownScale and grows back on release. Highlight effects go to a GameObject picked by mode. The
 * text property reads and writes the first child TextMeshProUGUI, which is cached once a lookup
 * finds it.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Alsanor.Adv5.Core
{
    [ExecuteInEditMode]
    [AddComponentMenu("UI/SimpleButton", 31)]
    public class SimpleButton : Button
    {
        [SerializeField]
        private global::Core.UI.SimpleButtonMode ButtonMode = global::Core.UI.SimpleButtonMode.SpriteSwap;

        [SerializeField]
        private RectTransform ActiveRectTransform;

        [SerializeField]
        private RectTransform DisabledRectTransform;

        [SerializeField]
        private Sprite DisabledSprite;

        [SerializeField]
        private Image HighlightImage;

        [SerializeField]
        private float TweenDuration = 0.1f;

        [SerializeField]
        private float DownScale = 0.9f;

        TextMeshProUGUI label = null;
        /// <summary>
        /// Blocks new tweens until the running tween's OnComplete clears it, so a state change
        /// during a tween takes effect only after that tween ends.
        /// </summary>
        bool isAnimating = false;
        float targetScale = 0;

        protected override void DoStateTransition(SelectionState state, bool instant)
        {
            // Restoring the active look first means every state other than Disabled undoes an
            // earlier disabled look; the Disabled case below then reapplies it.
            if (ButtonMode == global::Core.UI.SimpleButtonMode.SpriteSwap && image != null)
            {
                image.overrideSprite = null;
            }

            if (ButtonMode == global::Core.UI.SimpleButtonMode.HierarchySwap)
            {
                if (ActiveRectTransform != null)
                    ActiveRectTransform.gameObject.SetActive(true);

                if (DisabledRectTransform != null)
                    DisabledRectTransform.gameObject.SetActive(false);
            }

            switch (state)
            {
                case SelectionState.Normal:
                    targetScale = 1;
                break;
                case SelectionState.Highlighted:
                    targetScale = 1;
                break;
                case SelectionState.Pressed:
                    targetScale = DownScale;
                break;
                case SelectionState.Disabled:
                    {
                        targetScale = 1;

                        if (ButtonMode == global::Core.UI.SimpleButtonMode.SpriteSwap && image != null)
                            image.overrideSprite = (DisabledSprite != null) ? DisabledSprite : null;

                        if (ButtonMode == global::Core.UI.SimpleButtonMode.HierarchySwap)
                        {
                            if (ActiveRectTransform != null)
                                ActiveRectTransform.gameObject.SetActive(false);

                            if (DisabledRectTransform != null)
                                DisabledRectTransform.gameObject.SetActive(true);
                        }
                    }
                break;
                default:
                    // Covers Selected and any other state, which all keep full size.
                    targetScale = 1;
                break;
            }
        }

        public void ShowHighlight()
        {
            SpriteEffectFactory.AddButtonHighlight(GetHighlightGameObject());
        }

        public void RemoveHighlight()
        {
            SpriteEffectFactory.RemoveButtonHighlight(GetHighlightGameObject());
        }

        public TextMeshProUGUI TryGetButtonLabel()
        {
            if(label == null)
            {
                // If no label is found, the field stays null and the next call searches again.
                label = GetComponentInChildren<TextMeshProUGUI>();
            }

            return label;
        }

        public String text
        {
            get
            {
                // Returns an empty string when no label exists; the setter then ignores the value.
                return (TryGetButtonLabel() != null) ? TryGetButtonLabel().text : string.Empty;
            }
            set
            {
                if(TryGetButtonLabel() != null)
                {
                    TryGetButtonLabel().text = value;
                }
            }
        }

        GameObject GetHighlightGameObject()
        {
            GameObject imageGameobject = null;

            // In HierarchySwap, HighlightImage takes priority over ActiveRectTransform, and the
            // result is null if both are unset; other modes use the button's own image.
            if(ButtonMode == global::Core.UI.SimpleButtonMode.HierarchySwap)
            {
                if(HighlightImage != null)
                {
                    imageGameobject = HighlightImage.gameObject;
                }
                else if(ActiveRectTransform != null)
                {
                    imageGameobject = ActiveRectTransform.gameObject;
                }
            }
            else if (image != null)
            {
                imageGameobject = image.gameObject;
            }

            return imageGameobject;
        }

        void Update()
        {
            if (!isAnimating)
            {
                // Only the x scale is compared, while DOScale sets all axes to the target. For
                // example, a press with DownScale 0.9 and TweenDuration 0.1 scales linearly from 1
                // to 0.9 over 0.1 seconds.
                if (targetScale != gameObject.transform.localScale.x)
                {
                    gameObject.transform.DOScale(targetScale, TweenDuration).SetEase(DG.Tweening.Ease.Linear).OnComplete(delegate
                    {
                        isAnimating = false;
                    });

                    isAnimating = true;
                }
            }
        }
    }
}
