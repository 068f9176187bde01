using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.PennyHunt;

namespace Alsanor.Adv5.Shared
{
    /// <summary>
    /// Flies hint markers from the hint button to the items they point at. The view in the scene
    /// is the template of the markers; InitialPoolSize copies are made up front and reused, more
    /// are made when all are in use. A marker stays on its item until the hints are hidden.
    /// </summary>
    public class HintViewController
    {
        private const float InItemPunchStrength = 0.3f;
        private static readonly int PulseTrigger = Animator.StringToHash("pulse");

        private readonly List<HintView> pool = new List<HintView>();
        private readonly List<HintView> activeHints = new List<HintView>();
        private readonly Dictionary<HintView, Sequence> sequences = new Dictionary<HintView, Sequence>();
        private HintView template;

        public void Init(HintView hintView)
        {
            template = hintView;
            template.gameObject.SetActive(false);
            for (var i = 0; i < template.InitialPoolSize; i++)
            {
                pool.Add(CreateHint());
            }
        }

        /// <summary>
        /// Moves a marker from startPosition onto the item (x and y with their own eases), then
        /// punches it once it has arrived.
        /// </summary>
        public void DisplayHint(SceneItem item, Vector3 startPosition)
        {
            var hint = TakeHint();
            var target = item.Item != null ? item.Item.transform.position : item.transform.position;
            var hintTransform = hint.transform;
            hintTransform.position = new Vector3(startPosition.x, startPosition.y, hintTransform.position.z);
            hintTransform.localScale = template.transform.localScale;
            if (hint.TrailRenderer != null)
            {
                hint.TrailRenderer.Clear();
            }

            hint.gameObject.SetActive(true);
            activeHints.Add(hint);
            sequences[hint] = DOTween.Sequence()
                .Append(hintTransform.DOMoveX(target.x, template.MoveDuration).SetEase(template.MoveXEaseType))
                .Join(hintTransform.DOMoveY(target.y, template.MoveDuration).SetEase(template.MoveYEaseType))
                .Append(hintTransform.DOPunchScale(Vector3.one * InItemPunchStrength, template.InItemPunchDuration));
        }

        /// <summary>
        /// Takes every marker off its item and back into the pool.
        /// </summary>
        public void HideHints()
        {
            foreach (var hint in activeHints)
            {
                KillSequence(hint);
                if (hint != null)
                {
                    hint.gameObject.SetActive(false);
                    pool.Add(hint);
                }
            }

            activeHints.Clear();
        }

        /// <summary>
        /// Makes the markers that sit on items pulse once more.
        /// </summary>
        public void HighlightActiveHints()
        {
            foreach (var hint in activeHints)
            {
                if (hint == null)
                {
                    continue;
                }

                if (hint.Animator != null)
                {
                    hint.Animator.SetTrigger(PulseTrigger);
                }

                KillSequence(hint);
                hint.transform.localScale = template.transform.localScale;
                sequences[hint] = DOTween.Sequence()
                    .Append(hint.transform.DOPunchScale(Vector3.one * InItemPunchStrength, template.InItemPunchDuration));
            }
        }

        private HintView TakeHint()
        {
            if (pool.Count == 0)
            {
                return CreateHint();
            }

            var hint = pool[pool.Count - 1];
            pool.RemoveAt(pool.Count - 1);
            return hint;
        }

        private HintView CreateHint()
        {
            var hint = Object.Instantiate(template, template.transform.parent);
            hint.gameObject.SetActive(false);
            return hint;
        }

        private void KillSequence(HintView hint)
        {
            Sequence sequence;
            if (sequences.TryGetValue(hint, out sequence))
            {
                sequence.Kill(false);
                sequences.Remove(hint);
            }
        }
    }
}
