/*
 * Fills a generic letter and its attachment slot for admin-tool messages and for notifications
 * without a custom image. SetMessage first turns the confirm button off. InitAttachment then
 * chooses one of three paths: a new-shrub item preview, an item preview from a single reward, or
 * an asynchronously loaded sprite that turns the button back on when it arrives. Only one load is
 * held in attachmentLoadingFuture at a time, and Dispose releases it together with the preview
 * controller.
 */
using System;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Shared;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Mailbox
{
    public class MailboxLetterViewGenericAttachmentController : MailboxLetterViewGenericController
    {
        /// <summary>
        /// Holds the pending preview or sprite load; it is disposed before each new attachment and
        /// in Dispose.
        /// </summary>
        private Future<object> attachmentLoadingFuture = null;
        private IsoItemUIController isoItemUiController = null;

        [Inject]
        public ClientConfigService ClientConfigService { private get; set; }

        [Inject]
        public InjectionService InjectionService { private get; set; }
        

        public override void SetMessage(MailboxMessage message)
        {
            var attachMsg = message as MailboxAttachmentMessage;
            // The confirm button stays off until a letter sprite actually loads.
            InjectionService.Inject<SetMailboxUIConfirmButtonActiveCommand>(
                new SetMailboxUIConfirmButtonActiveCommand(false)
            ).Execute();
            InitAttachment(attachMsg);
            base.SetMessage(message);
        }

        public override bool CanDisplay(MailboxMessageConfig config)
        {
            // && binds tighter than ||. AdminTool always matches; Notification matches only with
            // an empty custom image, and the custom-image controller takes the rest.
            return config.Type == MailboxMessageType.AdminTool || 
                   config.Type == MailboxMessageType.Notification 
                   && config.NotificationConfig.CustomAttachmentImage.IsNullOrEmpty();
        }

        protected virtual void InitAttachment(MailboxAttachmentMessage message)
        {
            // Messages without an attachment just hide the slot and start no load.
            if (!message.HasAttachment())
            {
                view.AttachmentView.gameObject.SetActive(false);
                return;
            }

            SetAttachmentText(message);
            view.AttachmentView.gameObject.SetActive(true);
            // Clears whatever the previous message left in the shared slot before a new path is
            // chosen.
            view.AttachmentView.AttachmentImage.sprite = null;
            view.AttachmentView.AttachmentImage.enabled = false;
            view.AttachmentView.AttachmentImageLoadingSpinner.gameObject.SetActive(false);
            view.AttachmentView.IsoItemUiView.gameObject.SetActive(false);

            attachmentLoadingFuture.SafeDispose();

            // Cases are tried in order, so a new-shrub message never reaches the reward check.
            switch (message)
            {
                //new shrubs
                case NewShrubNotificationMessage newShrubMessage:
                    OptionalResult<IsoItemConfig> shrubConfig = newShrubMessage.IsoItemConfig;

                    // A shrub message whose item config cannot be resolved throws an exception
                    // naming the shrub id.
                    if (shrubConfig.HasValue)
                        ShowIsoItemAttachment(shrubConfig.Value);
                    else
                        throw new Exception(
                            $"Config not found for Iso Item {newShrubMessage.ShrubId}"
                        );
                    break;
                //all other cases like credit rewards, free spin rewards, etc...
                case MailboxAttachmentMessage _ when message.SingleReward is IsoItemRewardController isoItemReward:
                    IsoItemConfig rewardConfig = isoItemReward.RewardConfig;
                    ShowIsoItemAttachment(rewardConfig);
                    break;

                //If no IsoItem, then look for letter attachments
                default:
                    // The spinner stays on until SetSprite receives a non-null sprite.
                    view.AttachmentView.AttachmentImageLoadingSpinner.gameObject.SetActive(true);
                    LoadAndShowLetterAttachment(message);
                    break;
            }
        }

        private void ShowIsoItemAttachment(IsoItemConfig isoItemConfig)
        {
            view.AttachmentView.IsoItemUiView.gameObject.SetActive(true);
            // A new preview controller is injected on each call and scaled up by 1.1. Its async
            // init is cancelled through a token tied to the view's GameObject.
            isoItemUiController = InjectionService.Inject(new IsoItemUIController(view.AttachmentView.IsoItemUiView));
            isoItemUiController.ScaleMultiplier = 1.1f;
            attachmentLoadingFuture =
                isoItemUiController.InitAsync(isoItemConfig)
                    .StartAndCatch(GameObjectCancelation.CreateCancelationToken(view));
        }

        private void LoadAndShowLetterAttachment(MailboxAttachmentMessage message)
        {
            attachmentLoadingFuture = message.GetLetterSpriteAttachment()
                .ContinueWith(sprite =>
                {
                    // A null result leaves the spinner showing and the confirm button off.
                    if (sprite != null)
                    {
                        InjectionService.Inject<SetMailboxUIConfirmButtonActiveCommand>(
                            new SetMailboxUIConfirmButtonActiveCommand(true)
                        ).Execute();
                        SetSprite(sprite);
                    }
                })
                .StartAndCatch(GameObjectCancelation.CreateCancelationToken(view));
        }

        private void SetSprite(Sprite sprite)
        {
            if (sprite == null)
            {
                view.AttachmentView.gameObject.SetActive(false);
            }
            else
            {
                view.AttachmentView.AttachmentImageLoadingSpinner.gameObject.SetActive(false);
                view.AttachmentView.gameObject.SetActive(true);
                view.AttachmentView.AttachmentImage.preserveAspect = true;
                view.AttachmentView.AttachmentImage.sprite = sprite;
                view.AttachmentView.AttachmentImage.enabled = true;
                // The scale is derived from the client's configured asset resolution.
                view.AttachmentView.AttachmentImage.rectTransform.localScale =
                    view.AttachmentView.AttachmentImage.IsoItemImageScale(ClientConfigService.AssetResolution);
            }
        }

        private void SetAttachmentText(MailboxAttachmentMessage message)
        {
            // Either text may be unassigned on the view, so each is written only when present.
            if (view.AttachmentView.AttachmentTitleTxt != null)
                view.AttachmentView.AttachmentTitleTxt.text = message.GetAttachmentTitle();

            if (view.AttachmentView.AttachmentValueTxt != null)
                view.AttachmentView.AttachmentValueTxt.text = message.GetAttachmentValue();
        }


        public override void Dispose()
        {
            // Drops the sprite reference, stops any pending load and disposes the preview before
            // the base cleanup.
            view.AttachmentView.AttachmentImage.sprite = null;
            attachmentLoadingFuture.SafeDispose();
            isoItemUiController.SafeDispose();
            base.Dispose();
        }
    }
}
