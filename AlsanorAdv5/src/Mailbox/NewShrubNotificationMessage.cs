/*
 * A notification for a newly available shrub, whose id is the message state's id. It always
 * reports an attachment, titled with the shrub's localized name, and adds no rewards because
 * SetRewards is emptied. Confirming marks the message read, closes the mailbox, resolves the
 * envelope, centers the island on the visit_friends item and opens the friends list. Dismissing
 * runs the same first three steps without the navigation.
 */
using System.Collections;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Mailbox
{
    public class NewShrubNotificationMessage : MailboxNotificationMessage
    {
        [Inject]
        public IsoItemStateService IsoItemStateService { private get; set; }

        [Inject]
        public IslandMovementController IslandMovementController { private get; set; }

        public string ShrubId { get; private set; }

        public override string Id => State.Id.ToLower();

        /// <summary>
        /// Looked up from ShrubId on every access rather than cached.
        /// </summary>
        public OptionalResult<IsoItemConfig> IsoItemConfig => IsoItemConfigService.GetConfig(ShrubId);

        public override bool HasAttachment() => true;

        public override void Init(MailboxMessageState messageState, MailboxMessageConfig config)
        {
            base.Init(messageState, config);

            // Set after base.Init, so the base setup's text and reward steps run without it.
            ShrubId = State.Id;
        }

        protected override void SetRewards()
        {
        }

        public override string GetAttachmentTitle() => LocalisationService.GetIsoItemName(ShrubId);

        public override string GetAttachmentValue() => string.Empty;

        /// <summary>
        /// The button position is not used. The caller receives the flow and must run it.
        /// </summary>
        public override IEnumerator OnConfirmCallback(UnityEngine.Vector3 confirmButtonPos)
        {
            return FollowNewShrubNotification();
        }

        public override void OnDismissCallback()
        {
            DismissNewShrubNotification();
        }

        private IEnumerator FollowNewShrubNotification()
        {
            // First throws if no visit_friends item exists. This method is not an iterator, so
            // that happens at call time, before the message is marked read.
            var boatItem = IsoItemStateService.CurrentIsoItems.First(item => item.Id == "visit_friends");

            InjectionService.Inject(new ReadMailboxMessageCommand(this))
                .Execute();

            var flow =
                InjectionService.Inject(new AttemptCloseMailboxCommand(true))
                    .Execute()
                    .ContinueWith(() => InjectionService.Inject(new MailboxResolveEnvelopeCommand(this)).Execute())
                    .ContinueWith(() => IslandMovementController.CenterAt(boatItem))
                    .ContinueWith(() =>
                    {
                        InjectionService.Inject(new OpenFriendsListPopupCommand()).Execute();
                    });

            return flow;
        }

        private void DismissNewShrubNotification()
        {
            InjectionService.Inject(new ReadMailboxMessageCommand(this))
                .Execute();

            // Unlike the confirm path, this flow is started here with StartAndCatch and nothing
            // goes back to the caller; the close command gets false instead of true.
            InjectionService.Inject(new AttemptCloseMailboxCommand(false))
                .Execute()
                .ContinueWith(() => InjectionService.Inject(new MailboxResolveEnvelopeCommand(this)).Execute())
                .StartAndCatch();
        }
    }
}
