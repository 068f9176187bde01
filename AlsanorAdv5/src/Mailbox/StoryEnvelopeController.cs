/*
 * Colors a story envelope by its sender and shows a broken seal once the story is read. It uses
 * the character asset as the stamp and resolves the envelope by flying it into a given world
 * point.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Mailbox
{
    public class StoryEnvelopeController : BaseEnvelopeController
    {
        public StoryEnvelopeController(MailboxMessage message) : base(message)
        {
        }
        
        private readonly string DefaultColor = "#6600e1";

        private MailboxStoryMessage storyMessage => message as MailboxStoryMessage;

        public override void Bind(MonoBehaviour view)
        {
            base.Bind(view);
            SetCharacterColor();
            SetSeal();
        }

        private void SetSeal()
        {
            if (view.BrokenSeal != null)
            {
                view.BrokenSeal.gameObject.SetActive(!storyMessage.IsUnread);
            }
        }

        private void SetCharacterColor()
        {
            // The default color applies only when the view has no palette; otherwise the sender
            // string picks a palette entry.
            var color = DefaultColor.ToColor();
            if (view.ColorPalette != null)
            {
                color = view.ColorPalette.GetColor(storyMessage.Config.Sender);
            }

            // A fresh block replaces any other per-renderer overrides on the background.
            var aux = new MaterialPropertyBlock();
            aux.SetColor("_Color", color);
            view.BackgroundRenderer.SetPropertyBlock(aux);
        }

        public override IEnumerator ResolveEnvelope(Vector3 worldPoint)
        {
            // Raises the sorting order by 20 so the flying envelope draws above its neighbours.
            view.EnvelopeSortingGroup.sortingOrder += 20;
            var relatedPoint = view.transform.parent.InverseTransformPoint(worldPoint);
            // The target is in the parent's local space with z flattened to 0, so the move stays
            // in the envelope plane.
            relatedPoint.z = 0;
            view.transform.DOLocalMove(relatedPoint, 0.4f);
            view.transform.DOScale(0.05f, 0.4f).OnComplete(() =>
            {
                view.gameObject.SetActive(false);
            });
            return Coroutines.Coroutines.Yield(new WaitForSeconds(0.4f));
        }

        protected override string GetStampAssetName()
        {
            var campaignMessage = (MailboxStoryMessage) message;
            return campaignMessage.GetCharacterAsset().AssetName;
        }
    }
}
